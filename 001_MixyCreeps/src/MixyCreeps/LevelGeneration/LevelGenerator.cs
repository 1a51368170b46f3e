/*
 * Generates a level as a list of chunks and then serves those chunks as an enumerator.
 * GenerateAllChunks is a coroutine. It fixes or records the random seed and precomputes how many
 * coins each chunk gets and which chunks get extra keys and chests. It then builds one chunk per
 * frame and marks the generator ready. Door and end chunks are loaded from textures. Every other
 * chunk is filled with obstacles according to its difficulty and section, and is rerolled until a
 * path exists. The indexer, enumeration members and position queries read the finished chunk list,
 * so they need generation to have completed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace MixyCreeps.LevelGeneration
{
  public class LevelGenerator : IEnumerator<Chunk>
  {
    /// <summary>
    /// Tuning values for one generation run. GenerateAllChunks overwrites seed when useSeed is
    /// false, and clamps startingChunk when a callback is given.
    /// </summary>
    [Serializable]
    public class GenerationParameters
    {
      public int seed;
      public bool useSeed;
      public int startOffset;
      public int coinCount;
      public int coinEntropy;
      public DiscreteVector2 chunkSize;
      public int startingChunk;
      [NonSerialized]public int characterSize;
      public float globalDifficulty;
      public int difficultyOffset;
      public int coins;
      public Texture2D doorChunkTexture;
      public Texture2D endChunkTexture;
      public Range totalChestCount;

      public static GenerationParameters Default
      {
        get
        {
          return new GenerationParameters
          {
            seed = 123,
            useSeed = false,
            startOffset = 2,
            coinCount = 300,
            coinEntropy = 20,
            chunkSize = new DiscreteVector2(16, 9),
            characterSize = 2,
            globalDifficulty = 0.3f,
            difficultyOffset = 10,
            coins = 20,
            startingChunk = 0,
            totalChestCount = new Range(0, 3)
          };
        }
      }
    }

    public struct KeyChestDistribution
    {
      public List<int> KeyDistribution;
      public List<int> ChestDistribution;

      /// <summary>
      /// keyDistribution holds the extra-key chunks and remainingChunks holds the chest candidates;
      /// both are expected sorted ascending. Keys are walked from last to first, and one chest is
      /// picked strictly after each key and no later than the next key. The first window ends at
      /// the last candidate. For example, keys [4,8] with candidates [3,6,9,12] give a chest from
      /// {9,12} for key 8 and 6 for key 4. If a window holds no candidate, that key gets no chest.
      /// </summary>
      public KeyChestDistribution(List<int> keyDistribution, List<int> remainingChunks)
      {
        KeyDistribution = keyDistribution;
        ChestDistribution = new List<int>();

        var prev = remainingChunks.Last();
        for (var i = keyDistribution.Count - 1; i >= 0; i--)
        {
          var kIdx = keyDistribution[i];
          var possibleChunks = new List<int>();

          foreach (var chunk in remainingChunks)
          {
            if (chunk > kIdx && chunk <= prev)
              possibleChunks.Add(chunk);
          }
          if (possibleChunks.Count > 0)
            ChestDistribution.Add(possibleChunks.Random());

          prev = kIdx;
        }
        ChestDistribution.Sort();
      }

      public override string ToString()
      {
        var str = string.Empty;

        str = "keys:";
        foreach (var idx in KeyDistribution)
          str += " " + idx;
        str += Environment.NewLine;

        str += "chests:";
        foreach (var idx in ChestDistribution)
          str += " " + idx;

        return str;
      }

      public bool shouldSpawnExtraKey(int index)
      {
        return KeyDistribution.IndexOf(index) != -1;
      }

      public bool shouldSpawnChest(int index)
      {
        return ChestDistribution.IndexOf(index) != -1;
      }
    }

    /// <summary>
    /// Pairs a gate with an obstacle action. Filter receives this step's weight and decides whether
    /// Apply runs in the current attempt.
    /// </summary>
    private struct Step
    {
      public Func<float, bool> Filter;
      public Action Apply;

      public Step(Func<float, bool> filter, Action apply)
      {
        Filter = filter;
        Apply = apply;
      }
    }

    public enum SectionType
    {
      Easy,
      Medium,
      Hard,
      Infinite
    }

    private bool isReady = false;

    /// <summary>
    /// Door chunks sit at these indices and the last one is the end chunk, so a level has 34
    /// chunks. Key chunks lie before each door.
    /// </summary>
    private readonly int[] doorIndices = new int[] { 10, 22, 33 };
    private readonly int[] keyIndices = new int[] { 5, 17, 27 };

    private List<Chunk> chunks;
    private GenerationParameters generationParameters;


    public LevelGenerator() { }

    private int position = -1;
    object IEnumerator.Current
    {
      get
      {
        return chunks[position];
      }
    }

    public bool IsReady { get { return isReady; } }
    public Chunk this[int index]
    {
      get { return chunks[index]; }
    }

    /// <summary>
    /// Chunks before startOffset get difficulty 0. With the defaults, index 2 gives floor(12*0.3)=3
    /// and index 32 gives floor(42*0.3)=12.
    /// </summary>
    int getDifficulty(int index) {
      if (index < generationParameters.startOffset)
        return 0;

      return Mathf.FloorToInt((index + generationParameters.difficultyOffset) * generationParameters.globalDifficulty);
    }

    private int totalChunkCount { get { return doorIndices.Last() + 1; } }
    public Chunk[] Chunks { get { return chunks.ToArray(); } }
    public IEnumerator GenerateAllChunks(GenerationParameters generationParameters, Action endCallback, Action<float> progressCallback = null)
    {
      this.generationParameters = generationParameters;

      // When no seed is forced, the current seed is stored so the same level can be rebuilt later.
      if (this.generationParameters.useSeed)
        UnityEngine.Random.seed = this.generationParameters.seed;
      else
        this.generationParameters.seed = UnityEngine.Random.seed;

      var quantity = totalChunkCount;
      var coinDistribution = GenerateCoinDistribution(quantity);
      var keyChestDistribution = GenerateKeyChestDistribution();
      Debug.Log(keyChestDistribution.ToString());

      chunks = new List<Chunk>();
      for (var i = 0; i < quantity; ++i)
      {
        chunks.Add(GenerateChunk(i, coinDistribution[i],
          keyChestDistribution.shouldSpawnExtraKey(i), keyChestDistribution.shouldSpawnChest(i))
        );

        if (progressCallback != null)
          progressCallback((float)i / quantity);
        // One chunk is built per frame. The last progress value reported is 33/34, not 1.
        yield return null;
      }

      isReady = true;

      if (endCallback != null)
      {
        // The clamp happens only when a callback is supplied.
        this.generationParameters.startingChunk = Mathf.Clamp(this.generationParameters.startingChunk, 0, chunks.Count - 1);
        endCallback();
      }
    }

    /// <summary>
    /// Candidates are chunks from startOffset on that are neither door nor key chunks; with the
    /// defaults that is 26 chunks. After shuffling, the first chestCount entries become extra-key
    /// chunks and the rest become chest candidates. Both lists are sorted before they are handed to
    /// KeyChestDistribution.
    /// </summary>
    private KeyChestDistribution GenerateKeyChestDistribution()
    {
      // -> get all chunks idx player can spawn key/chest in
      var remainingChunks = new List<int>();
      for (var i = 0; i < totalChunkCount; i++)
      {
        if (i < generationParameters.startOffset) continue;
        if (IsDoorChunk(i)) continue;
        if (IsKeyChunk(i)) continue;

        remainingChunks.Add(i);
      }

      var chestCount = generationParameters.totalChestCount.Choose();
      remainingChunks.Shuffle();
      if (remainingChunks.Count <= 0)
        return new KeyChestDistribution(new List<int>(), new List<int>());

      // When chestCount is at most n-1, the slice starts at chestCount and takes n-chestCount
      // items, which is every candidate after the chosen keys. For example, chestCount 2 with n 26
      // gives 2 keys and 24 chest candidates.
      var sliceStart = Mathf.Min(chestCount, remainingChunks.Count - 1);
      var sliceCount = Mathf.Max(0, remainingChunks.Count - chestCount);
      var remainingChestChunks = remainingChunks.GetRange(sliceStart, sliceCount);
      remainingChestChunks.Sort();
      // Removing the slice leaves only the key chunks in remainingChunks.
      remainingChunks.RemoveRange(sliceStart, sliceCount);

      remainingChunks.Sort();
      return new KeyChestDistribution(remainingChunks, remainingChestChunks);
    }

    /// <summary>
    /// Coins are spread over the standard chunks only; with the defaults that is 34-3-2=29 chunks.
    /// The spread uses rejection sampling under the line y=gradient*x, so later chunks get
    /// proportionally more coins. Zero entries are then inserted for the start and door chunks so
    /// the list lines up with chunk indices.
    /// </summary>
    private List<int> GenerateCoinDistribution(int quantity)
    {
      var normalizedQuantity = quantity - doorIndices.Length - generationParameters.startOffset;
      var distribution = new List<int>(new int[normalizedQuantity]);
      // The gradient is chosen so the triangle under the line has area coinCount. With 300 coins
      // over 29 chunks it is 600/841.
      var gradient = (float)(2 * generationParameters.coinCount) / (normalizedQuantity * normalizedQuantity);
      Func<float, float> func = x => gradient * x;
      float area = func(normalizedQuantity);

      var count = 0;
      while (count < generationParameters.coinCount)
      {
        // The integer overload of Range excludes its maximum, so x runs from 0 to 28. Chunk 0 of
        // this range can never accept a coin, because func(0) is 0.
        var x = UnityEngine.Random.Range(0, normalizedQuantity);
        var y = UnityEngine.Random.Range(0f, area);

        if (y < func(x))
        {
          count++;
          distribution[Mathf.FloorToInt(x)]++;
        }
      }

      // Inserting the front zeros first shifts the list to length 31. The later door inserts at
      // 10, 22 and 33 then land on the real chunk indices, with the final one appended at the end.
      for (var i = 0; i < generationParameters.startOffset; ++i)
        distribution.Insert(0, 0);

      foreach (var idx in doorIndices)
        distribution.Insert(idx, 0);

      return distribution;
    }

    private Chunk GenerateChunk(int index, int coinCount, bool shouldSpawnExtraKey, bool shouldSpawnChest)
    {
      Chunk chunk;

      DiscreteVector2 size = generationParameters.chunkSize;
      Vector2 startPoint;
      Vector2 endPoint;

      // The first chunk starts and ends on the middle row (9/2=4 by integer division). Every later
      // chunk starts on the previous chunk's end row, so the path stays continuous. Its end row is
      // random in 0..size.y-1.
      if (index == 0)
      {
        startPoint = new Vector2(0, size.y / 2);
        endPoint = new Vector2(size.x - 1, size.y / 2);
      }
      else
      {
        startPoint = new Vector2(0, chunks.Last().EndPoint.y);
        endPoint = new Vector2(size.x - 1, UnityEngine.Random.Range(0, size.y));
      }

      if (IsDoorChunk(index))
      {
        if (IsLastDoor(index))
          chunk = CreateEndChunk(size, startPoint, endPoint);
        else
          chunk = CreateDoorChunk(size, startPoint, endPoint);
      }
      else
        chunk = CreateStandardChunk(index, size, startPoint, endPoint, coinCount, shouldSpawnExtraKey, shouldSpawnChest);

      return chunk;
    }

    private Chunk CreateStandardChunk(int index, DiscreteVector2 size, Vector2 startPoint, Vector2 endPoint, int coinCount, bool shouldSpawnExtraKey, bool shouldSpawnChest)
    {
      var localGenerationParameters = this.generationParameters;
      var chunk = new Chunk(localGenerationParameters.chunkSize, Chunk.ChunkType.Default, startPoint, endPoint, coinCount);
      chunk.Difficulty = getDifficulty(index);
      chunk.SectionType = GetSectionType(index);

      // The split uses integer division. Seven coins with entropy 20 give 7*80/100=5 coins on the
      // path and 2 at random cells.
      var autoGenCoinsCount = coinCount * (100 - generationParameters.coinEntropy) / 100;
      var coinsCount = coinCount - autoGenCoinsCount;

      // Section gating: walls appear from Easy, ground and ceiling spikes from Medium, and mines
      // from Hard. The random counts use integer Range with an exclusive maximum, so a chunk with
      // difficulty 3 places 0 to 5 blocks per wall step.
      var applyActions = new Step[]
      {
                new Step(f => (int)chunk.SectionType >= 0 && UnityEngine.Random.value > f, () => chunk.SetRandomCellBlocks(UnityEngine.Random.Range(0, chunk.Difficulty * 2), CellType.Wall, 5, 1, false)),
                new Step(f => (int)chunk.SectionType >= 0 && UnityEngine.Random.value > f, () => chunk.SetRandomCellBlocks(UnityEngine.Random.Range(0, chunk.Difficulty * 2), CellType.Wall, 5, 1, true)),

                new Step(f => (int)chunk.SectionType >= 0 && UnityEngine.Random.value > f, () => chunk.SetRandomCellBlocks(Mathf.Clamp( UnityEngine.Random.Range(0, chunk.Difficulty / 2), 0, 1), CellType.Wall, 7, 7, false)),

                new Step(f => (int)chunk.SectionType >= 1 && UnityEngine.Random.value > f, () => chunk.SetRandomGroundCells(UnityEngine.Random.Range(0, chunk.Difficulty), CellType.GroundSpike)),
                new Step(f => (int)chunk.SectionType >= 1 && UnityEngine.Random.value > f, () => chunk.SetRandomCeilCells(UnityEngine.Random.Range(0, chunk.Difficulty), CellType.CeilingSpike)),
                new Step(f => (int)chunk.SectionType >= 2 && UnityEngine.Random.value > f, () => chunk.SetRandomCells(UnityEngine.Random.Range(0, chunk.Difficulty * 3), CellType.Mine)),
      };

      // The weights sum to 1. A step runs when a fresh Random.value exceeds its weight, so each
      // step usually runs, about 5 times in 6 on average.
      var distribution = getNormalizedDistribution(applyActions.Length);

      // The chunk is cleared and the steps are rerun until GeneratePath leaves a non-null path.
      // The weights stay fixed across retries, but each Filter draws a new random value.
      while (chunk.path == null)
      {
        chunk.Fill(CellType.None);
        var count = 0;
        foreach (var action in applyActions)
          if (action.Filter(distribution[count++]))
            action.Apply();
        chunk.GeneratePath();
      }

      chunk.GrowPath(chunk.path, localGenerationParameters.characterSize);

      chunk.PushBackFloatingSpikes();
      chunk.SetRandomCells(coinsCount, CellType.Coin); // entropic distribution
      chunk.AddToPath(chunk.path, autoGenCoinsCount, CellType.Coin); // Arc distribution
      
      // chunks.Count equals the index of the chunk being built, because chunks are appended in
      // order.
      if (IsKeyChunk(chunks.Count))
      {
        chunk.AddToPath(chunk.path, 1, CellType.Key);
      }

      if (shouldSpawnExtraKey)
      {
        var wasKeySpawned = chunk.AddToPath(chunk.path, 1, CellType.Key);
        Debug.Log("[" + chunks.Count + "] add random key: " + (wasKeySpawned > 0 ? "success" : "failure"));
      }

      if (shouldSpawnChest)
      {
        var addRandomChest = chunk.SetRandomCells(1, CellType.Chest);
        Debug.Log("[" + chunks.Count + "] add random chest: " + (addRandomChest ? "success" : "failure"));
      }

      return chunk;
    }

    private Chunk CreateDoorChunk(DiscreteVector2 size, Vector2 startPoint, Vector2 endPoint)
    {
      var chunk = new Chunk(generationParameters.chunkSize, Chunk.ChunkType.Door, startPoint, endPoint, 0);
      chunk.LoadFromImage(generationParameters.doorChunkTexture);
      return chunk;
    }

    private Chunk CreateEndChunk(DiscreteVector2 size, Vector2 startPoint, Vector2 endPoint)
    {
      var chunk = new Chunk(generationParameters.chunkSize, Chunk.ChunkType.Door, startPoint, endPoint, 0);
      chunk.LoadFromImage(generationParameters.endChunkTexture);
      return chunk;
    }

    private bool IsDoorChunk(int idx) { return Array.IndexOf(doorIndices, idx) != -1; }
    private bool IsLastDoor(int idx) { return idx == doorIndices.Last(); }
    private bool IsKeyChunk(int idx) { return Array.IndexOf(keyIndices, idx) != -1; }
    private float[] getNormalizedDistribution(int count)
    {
      var distribution = new float[count];
      var sum = 0f;
      for (var i = 0; i < count; ++i)
      {
        distribution[i] = UnityEngine.Random.value;
        sum += distribution[i];
      }
      for (var i = 0; i < count; ++i)
        distribution[i] /= sum;
      return distribution;
    }
    /// <summary>
    /// Only the first two doors are compared. Indices above 10 are Medium and indices above 22 are
    /// Hard, so Infinite is never returned here.
    /// </summary>
    private SectionType GetSectionType(int idx)
    {
      var sectionType = SectionType.Easy;
      for (var i = 0; i < doorIndices.Length - 1; ++i)
      {
        if (idx > doorIndices[i])
          sectionType = (SectionType)(i + 1);
      }
      return sectionType;
    }

    public Chunk Current
    {
      get { return chunks[position]; }
    }

    public int Length
    {
      get
      {
        var length = 0;
        foreach (var chunk in chunks.Skip(generationParameters.startingChunk))
          length += chunk.size.x;
        return length;
      }
    }

    /// <summary>
    /// Returns the cell x offsets of door chunks measured from startingChunk. The end chunk is
    /// typed Door too, so it is included. With 16-wide chunks and startingChunk 0, the result is
    /// 160, 352 and 528.
    /// </summary>
    public int[] DoorPositions
    {
      get
      {
        var positions = new List<int>();
        var pos = 0;
        for (var i = generationParameters.startingChunk; i < chunks.Count; ++i)
        {
          var chunk = chunks[i];
          if (chunk.type == Chunk.ChunkType.Door)
            positions.Add(pos);
          
          pos += chunk.size.x;
        }
        return positions.ToArray();
      }
    }

    /// <summary>
    /// Sums chunk widths from startingChunk and steps back half of the last chunk's width. With 34
    /// chunks 16 wide, that gives 544-8=536.
    /// </summary>
    public int EndPosition
    {
      get
      {
        var pos = 0;
        if (chunks.Count > 0)
        {
          for (var i = generationParameters.startingChunk; i < chunks.Count; ++i)
          {
            var chunk = chunks[i];
            pos += chunk.size.x;
          }
          
          pos -= chunks.Last().size.x / 2;
        }
        return pos;
      }
    }

    /// <summary>
    /// Position advances only after generation has finished. The result is true only while position
    /// lies between startingChunk and the last chunk.
    /// </summary>
    public bool MoveNext()
    {
      if (isReady)
        position++;

      return position >= generationParameters.startingChunk && position < chunks.Count;
    }

    public void Reset()
    {
      position = generationParameters.startingChunk - 1;
    }

    /// <summary>
    /// Clears the chunks and the ready flag, so the generator has to run GenerateAllChunks again
    /// before it can be read.
    /// </summary>
    public void Dispose()
    {
      Reset();
      isReady = false;
      chunks.Clear();
    }
  }
}
