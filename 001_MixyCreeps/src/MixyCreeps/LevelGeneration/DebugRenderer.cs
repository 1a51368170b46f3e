/*
 * Draws a generated level once for inspection. After the generator reports ready, Update lays the
 * chunks out left to right, offsetting each by the widths before it. It makes one sprite object
 * per cell through the base class and draws each chunk's path as long-lived debug lines. The
 * debugged flag stops the drawing from repeating.
 */
using UnityEngine;

namespace MixyCreeps.LevelGeneration
{
  public class DebugRenderer : LevelRenderer
  {
    [SerializeField] float worldScale = 4;
    [SerializeField] bool RenderPathEnabled = true;
    [SerializeField] bool RenderChunkEnabled = true;

    LevelGenerator levelGeneration;

    bool debugged;

    void Start()
    {
      levelGeneration = GetComponent<LevelBuilder>().levelGenerator;
    }

    void Update()
    {
      if (!levelGeneration.IsReady) return;
      if (debugged) return;
      debugged = true;
      var currentX = 0;
      foreach (var chunk in levelGeneration.Chunks)
      {
        if (RenderChunkEnabled) RenderChunk(currentX, chunk);
        if (RenderPathEnabled) RenderPath(currentX, chunk);

        currentX += chunk.size.x;
      }
    }

    /// <summary>
    /// A red segment leads from one cell left of the start into the start. Green segments then run
    /// through every path point to the end point.
    /// </summary>
    void RenderPath(int currentX, Chunk chunk)
    {
      if (chunk.path == null) return;

      var convertFunction = MakeConverter(currentX);

      var color = Color.red;
      var startPoint = chunk.StartPoint;
      Debug.DrawLine(convertFunction(startPoint - Vector2.right), convertFunction(startPoint), color, 10000); // prev line

      color = Color.green;
      Debug.DrawLine(convertFunction(startPoint), convertFunction(chunk.path[0]), color, 10000); // first line
      for (var i = 1; i < chunk.path.Count; ++i)
        Debug.DrawLine(convertFunction(chunk.path[i]), convertFunction(chunk.path[i - 1]), color, 10000);
      Debug.DrawLine(convertFunction(chunk.path.Last()), convertFunction(chunk.EndPoint), color, 10000); // last line
    }

    /// <summary>
    /// The returned function shifts a cell by the chunk's x offset, moves it to the cell center and
    /// applies the world scale. For example, offset 16 and cell (2,3) at scale 4 become (74,14).
    /// </summary>
    System.Func<Vector2, Vector2> MakeConverter(int currentX)
    {
      return pos =>
      {
        var offset = new Vector2(0.5f, 0.5f);
        return ((currentX * Vector2.right) + pos + offset) * worldScale;
      };
    }

    /// <summary>
    /// Each cell becomes a named child object holding a single-pixel sprite. The sprite has pivot
    /// zero and 1 pixel per unit, so it covers one unit from the cell position, tinted by the cell
    /// type.
    /// </summary>
    protected override void RenderCell(Vector3 position, CellType type)
    {
      GameObject go = new GameObject("x:" + position.x + "|y:" + position.y + "|" + type.ToString());

      go.transform.position = position;
      go.transform.SetParent(transform);

      var sr = go.AddComponent<SpriteRenderer>();
      sr.sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero, 1);
      sr.color = Cell.GetColorFromType(type);
    }
  }
}
