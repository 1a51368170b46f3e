/*
 * Holds the chunk and the start and end points for a path search. Both points are rounded to whole
 * cells, so (2.6,4.4) becomes (3,4).
 */
using UnityEngine;

using MixyCreeps.LevelGeneration;

namespace AStarPathfinding
{
  public class SearchParameters
  {
    public SearchParameters(Vector2 startLocation, Vector2 endLocation, Chunk chunk)
    {
      StartLocation = new Vector2(Mathf.Round(startLocation.x), Mathf.Round(startLocation.y));
      EndLocation = new Vector2(Mathf.Round(endLocation.x), Mathf.Round(endLocation.y));
      this.chunk = chunk;
    }
    public Vector2 StartLocation { get; set; }
    public Vector2 EndLocation { get; set; }
    public Chunk chunk { get; set; }
  }
}
