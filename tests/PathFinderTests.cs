/*
 * Runs PathFinder across a 16 × 9 chunk from (0, 4) to (15, 4), with a wall in column 8 from row 0
 * up to a given row. With a one-row gap at the top, the path must be the shortest four-neighbour
 * detour over obstacle-free cells. With the wall reaching row 8, the result must be an empty list,
 * not null.
 */
using AStarPathfinding;
using MixyCreeps;
using MixyCreeps.LevelGeneration;
using UnityEngine;
using Xunit;

[Collection(GameState.Name)]
public class PathFinderTests
{
    private static readonly Vector2 start = new Vector2(0, 4), end = new Vector2(15, 4);

    private static Chunk ChunkWithWall(int wallTop)
    {
        var chunk = new Chunk(new DiscreteVector2(16, 9), Chunk.ChunkType.Default, start, end, 0);
        for (int y = 0; y <= wallTop; y++)
            chunk[8, y].type = CellType.Wall;
        return chunk;
    }

    [Fact]
    public void FindsTheShortestPathAroundAWall()
    {
        var chunk = ChunkWithWall(7);
        var path = new PathFinder(new SearchParameters(start, end, chunk)).FindPath();

        // Up 4 to the gap in the top row, across 15, down 4.
        Assert.Equal(23, path.Count);
        Assert.Equal(end, path[path.Count - 1]);
        // The first point is checked against start, so the path leaves out the start cell and
        // holds 4 + 15 + 4 = 23 steps.
        var previous = start;
        foreach (var point in path)
        {
            // Each step moves exactly one cell across or up or down, never diagonally.
            Assert.Equal(1f, Mathf.Abs(point.x - previous.x) + Mathf.Abs(point.y - previous.y));
            Assert.False(Cell.IsObstacle(chunk[(int)point.x, (int)point.y].type));
            previous = point;
        }
    }

    [Fact]
    public void FindsNoPathThroughAClosedWall()
    {
        var path = new PathFinder(new SearchParameters(start, end, ChunkWithWall(8))).FindPath();
        Assert.NotNull(path);
        Assert.Empty(path);
    }
}
