/*
 * Visits every cell of a chunk, shifted right by the chunk's starting x, and passes its position
 * and type to the subclass's RenderCell.
 */
using UnityEngine;

namespace MixyCreeps.LevelGeneration
{
	public abstract class LevelRenderer : MonoBehaviour
  {
    public virtual void RenderChunk(int currentX, Chunk chunk)
    {
      for (var i = 0; i < chunk.size.x; ++i)
        for (var j = 0; j < chunk.size.y; ++j)
          RenderCell(new Vector2(i, j) + currentX * Vector2.right, chunk[i, j].type);
    }

    protected abstract void RenderCell(Vector3 position, CellType type);
  }
}
