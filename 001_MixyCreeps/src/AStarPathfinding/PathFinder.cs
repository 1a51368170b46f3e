/*
 * A* search over a chunk's cells from the search's start to its end. Moves go to the four
 * neighbouring cells (Manhattan costs) and only onto walkable nodes. FindPath returns the cells
 * from the one after the start up to the end, or an empty list when the end cannot be reached or
 * the start cell is blocked. It draws no random numbers.
 */
using System.Collections.Generic;

using UnityEngine;

namespace AStarPathfinding
{
  public class PathFinder
  {
    private readonly Node[,] nodes;
    private readonly Node startNode;
    private readonly Node endNode;
    private static readonly int[,] steps = { { 1, 0 }, { -1, 0 }, { 0, 1 }, { 0, -1 } };

    public PathFinder(SearchParameters searchParameters)
    {
      var chunk = searchParameters.chunk;
      nodes = new Node[chunk.size.x, chunk.size.y];
      for (int x = 0; x < chunk.size.x; x++)
        for (int y = 0; y < chunk.size.y; y++)
          nodes[x, y] = new Node(x, y, chunk, searchParameters.EndLocation);

      startNode = NodeAt(searchParameters.StartLocation);
      endNode = NodeAt(searchParameters.EndLocation);
    }

    public List<Vector2> FindPath()
    {
      var path = new List<Vector2>();
      if (startNode.IsWalkable && Search())
      {
        for (var node = endNode; node != startNode; node = node.ParentNode)
          path.Add(node.Location);
        path.Reverse();
      }
      return path;
    }

    /// <summary>
    /// Expands the open node with the lowest F until the end node is closed. A neighbour reached
    /// more cheaply than before takes the current node as its parent.
    /// </summary>
    private bool Search()
    {
      var open = new List<Node> { startNode };
      startNode.State = NodeState.Open;
      while (open.Count > 0)
      {
        var current = open[0];
        foreach (var node in open)
          if (node.F < current.F)
            current = node;
        if (current == endNode)
          return true;

        open.Remove(current);
        current.State = NodeState.Closed;
        foreach (var next in Neighbours(current))
        {
          var g = current.G + Node.GetTraversalCost(current.Location, next.Location);
          if (next.State == NodeState.Untested)
          {
            next.ParentNode = current;
            next.State = NodeState.Open;
            open.Add(next);
          }
          else if (next.State == NodeState.Open && g < next.G)
          {
            next.ParentNode = current;
          }
        }
      }
      return false;
    }

    private IEnumerable<Node> Neighbours(Node node)
    {
      int x = (int)node.Location.x, y = (int)node.Location.y;
      for (int i = 0; i < 4; i++)
      {
        int nx = x + steps[i, 0], ny = y + steps[i, 1];
        if (nx >= 0 && ny >= 0 && nx < nodes.GetLength(0) && ny < nodes.GetLength(1) && nodes[nx, ny].IsWalkable)
          yield return nodes[nx, ny];
      }
    }

    private Node NodeAt(Vector2 location)
    {
      return nodes[(int)location.x, (int)location.y];
    }
  }
}
