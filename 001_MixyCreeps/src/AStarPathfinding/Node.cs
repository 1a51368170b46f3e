/*
 * Represents one chunk cell for an A* search. A cell is walkable when it is not an obstacle, and H
 * is the Manhattan distance to the goal, fixed at construction. Setting ParentNode recomputes G as
 * the parent's G plus one step cost, so the parent's G must already be final. F=G+H ranks nodes;
 * for example, cell (3,2) with goal (7,5) has H=7.
 */
using System;

using UnityEngine;

using MixyCreeps.LevelGeneration;

namespace AStarPathfinding
{
  public class Node
  {
    Node parentNode;

    public Node(int x, int y, Chunk chunk, Vector2 endLocation)
    {
      Location = new Vector2(x, y);
      State = NodeState.Untested;
      IsWalkable = !Cell.IsObstacle(chunk[x, y].type);
      H = GetTraversalCost(Location, endLocation);
      G = 0f;
    }

    public Vector2 Location { get; private set; }
    public bool IsWalkable { get; set; }
    public float G { get; private set; }
    public float H { get; private set; }
    public NodeState State { get; set; }
    public float F { get { return G + H; } }
    public Node ParentNode
    {
      get { return parentNode; }
      set
      {
        parentNode = value;
        G = parentNode.G + GetTraversalCost(Location, parentNode.Location);
      }
    }

    public override string ToString()
    {
      return string.Format("{0}, {1}: {2}", Location.x, Location.y, State);
    }

    internal static float GetTraversalCost(Vector2 location, Vector2 otherLocation)
    {
      float deltaX = otherLocation.x - location.x;
      float deltaY = otherLocation.y - location.y;
      return Math.Abs(deltaX) + Mathf.Abs(deltaY);
    }
  }
}
