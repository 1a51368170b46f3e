/*
 * Builds levels with fixed seeds through LevelGenerator and checks the chunks it produces. Door
 * and end chunks must be copied from their textures, and every other chunk must have a walkable
 * path. Neighbouring chunks must meet at the same height, and the same seed must give the same
 * level. The tests also check the coin totals and how KeyChestDistribution places chests after
 * extra keys. Generate runs GenerateAllChunks to the end at once by pumping its enumerator, so
 * every test sees a finished level.
 */
using System.Collections.Generic;
using System.Linq;
using MixyCreeps;
using MixyCreeps.LevelGeneration;
using MixyCreeps.Start;
using UnityEngine;
using Xunit;

[Collection(GameState.Name)]
public class LevelGeneratorTests
{
    /// <summary>
    /// Indices of the chunks expected to come from textures rather than from generation; 33 is the
    /// last of the 34 chunks and uses the end texture.
    /// </summary>
    private static readonly int[] doorChunks = { 10, 22, 33 };

    private static LevelGenerator Generate(int seed)
    {
        var parameters = LevelGenerator.GenerationParameters.Default;
        parameters.seed = seed;
        parameters.useSeed = true;
        parameters.doorChunkTexture = ChunkTextures.Door;
        parameters.endChunkTexture = ChunkTextures.End;
        var generator = new LevelGenerator();
        var done = false;
        var steps = generator.GenerateAllChunks(parameters, () => done = true);
        // Pumping the enumerator to its end runs every generation step without a frame loop, and
        // the completion callback must have fired by then.
        while (steps.MoveNext()) { }
        Assert.True(done && generator.IsReady);
        return generator;
    }

    [Fact]
    public void LevelHasDoorChunksFromTexturesAndAnOpenPathEverywhereElse()
    {
        var level = Generate(7);
        var chunks = level.Chunks;

        Assert.Equal(34, chunks.Length);
        // Each door position is its chunk index times the 16-cell chunk width: 10 × 16 = 160, 22 ×
        // 16 = 352 and 33 × 16 = 528.
        Assert.Equal(new[] { 160, 352, 528 }, level.DoorPositions);
        for (int i = 0; i < chunks.Length; i++)
        {
            var chunk = chunks[i];
            // Each chunk must start at the height where the previous one ends, so the open path
            // carries across the seam.
            if (i > 0)
                Assert.Equal(chunks[i - 1].EndPoint.y, chunk.StartPoint.y);
            if (doorChunks.Contains(i))
            {
                var texture = i == 33 ? ChunkTextures.End : ChunkTextures.Door;
                // Every cell of a 16 × 9 texture chunk must have the type its pixel colour maps
                // to.
                for (int x = 0; x < 16; x++)
                    for (int y = 0; y < 9; y++)
                        Assert.Equal(Cell.GetTypeFromColor(texture.GetPixel(x, y)), chunk[x, y].type);
                continue;
            }
            Assert.Equal(Chunk.ChunkType.Default, chunk.type);
            Assert.NotEmpty(chunk.path);
            Assert.Equal(chunk.EndPoint, chunk.path.Last());
            // Path points are floats cast to cell indices, and none may land on an obstacle.
            Assert.All(chunk.path, p => Assert.False(Cell.IsObstacle(chunk[(int)p.x, (int)p.y].type)));
        }
        // Cell (0, 4) of the first door chunk is the door itself, and the end chunk holds the big
        // chest at (8, 4).
        Assert.Equal(CellType.Door, chunks[10][0, 4].type);
        Assert.Equal(CellType.BigChest, chunks[33][8, 4].type);

        // Enumerated again after a reset, the level starts over at its first chunk.
        level.MoveNext();
        level.MoveNext();
        level.Reset();
        Assert.True(level.MoveNext());
        Assert.Same(chunks[0], level.Current);
    }

    [Fact]
    public void SameSeedGivesTheSameLevel()
    {
        // Each chunk's ToString is joined into one string so two levels compare in a single
        // assert; a different seed must change at least one chunk.
        string Text(LevelGenerator level) => string.Concat(level.Chunks.Select(c => c.ToString()));
        Assert.Equal(Text(Generate(42)), Text(Generate(42)));
        Assert.NotEqual(Text(Generate(42)), Text(Generate(43)));
    }

    [Fact]
    public void CoinsAddUpToCoinCountWithNoneInStartAndDoorChunks()
    {
        var chunks = Generate(5).Chunks;
        // For seed 5 the coins across all chunks sum to 300, and chunks 0 and 1 and the three
        // texture chunks hold none.
        Assert.Equal(300, chunks.Sum(c => c.CoinCount));
        foreach (var i in new[] { 0, 1, 10, 22, 33 })
            Assert.Equal(0, chunks[i].CoinCount);
    }

    [Fact]
    public void EachExtraKeyGetsOneChestAfterItAndBeforeTheNextKey()
    {
        // The keys are at 4 and 8 and the chests at 3, 6, 9 and 12. The first key gets chest 6,
        // the only one between 4 and 8. The second key may get either 9 or 12, which both lie
        // after 8. Chest 3 comes before every key and is never chosen.
        var spread = new LevelGenerator.KeyChestDistribution(new List<int> { 4, 8 }, new List<int> { 3, 6, 9, 12 });
        Assert.Equal(6, spread.ChestDistribution[0]);
        Assert.Contains(spread.ChestDistribution[1], new[] { 9, 12 });
        Assert.Equal(2, spread.ChestDistribution.Count);

        // Keys at 4 and 5 have no chest between them, so the distribution holds one chest, 6,
        // instead of two.
        var noRoom = new LevelGenerator.KeyChestDistribution(new List<int> { 4, 5 }, new List<int> { 3, 6 });
        Assert.Equal(new[] { 6 }, noRoom.ChestDistribution);
        Assert.True(noRoom.shouldSpawnExtraKey(4) && noRoom.shouldSpawnChest(6) && !noRoom.shouldSpawnChest(3));
    }
}
