/*
 * Turns generated chunks into scene objects, laying them left to right along the x axis. Awake
 * creates the LevelGenerator and subscribes to ON_LOAD_COMPLETE; callers run LoadGraphicsAsync and
 * GenerateLevelAsync, and when the load-complete event arrives the builder publishes door and end
 * positions to RunData, spawns the first chunks and posts LEVEL_READY. After that, Update keeps
 * pulling chunks while both generator and graphics report ready, so the level exists only as far
 * as the camera plus securityMargin. Grid units become world units by multiplying by worldScale.
 */
using Altator.MessageSystem;
using MixyCreeps.LevelGeneration;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MixyCreeps
{
    /// <summary>
    /// One wall rect found in a chunk: its grid start cell, the chunk it belongs to, and its extent
    /// in grid cells.
    /// </summary>
    public struct WallRect
    {
        public DiscreteVector2 position;
        public Chunk chunk;
        public Rect rect;

        public WallRect(DiscreteVector2 position, Chunk chunk, Rect rect)
        {
            this.position = position;
            this.chunk = chunk;
            this.rect = rect;
        }
    }

    public class LevelBuilder : MonoBehaviour
    {
        [SerializeField] private LevelGenerator.GenerationParameters generationParameters;
        /// <summary>
        /// World x of the left edge of the next chunk to spawn; it only grows, by each chunk's
        /// width in world units.
        /// </summary>
        float currentX = 0;


        [SerializeField] private float securityMargin = 20;
        [SerializeField] private float worldScale = 4f;
        
        public LevelGenerator levelGenerator { get; private set; }
        public LevelGraphicManager levelGraphicManager { get; private set; }

        void Awake()
        {
            EventManager.Instance.AddListener("ON_LOAD_COMPLETE", this, OnLoadComplete);
            levelGenerator = new LevelGenerator();

            levelGraphicManager = GetComponent<LevelGraphicManager>();
        }

        void OnDisable()
        {
            // The listener is removed in OnDisable, so a disabled builder stops receiving
            // ON_LOAD_COMPLETE.
            EventManager.Instance.RemoveListener("ON_LOAD_COMPLETE", this);
        }


        public void LoadGraphicsAsync(Action onEnd, Action<float> onProgress)
        {
            levelGraphicManager.LoadNextTheme(() =>
            {
                onProgress(1);
                onEnd();
            });
        }

        public void GenerateLevelAsync(CreatureData creatureData, Action onEnd, Action<float> onProgress)
        {
            // The creature's asset size is turned into grid cells and rounded up on its larger
            // side, e.g. (6, 9) / 4 = (1.5, 2.25) gives a characterSize of 3, which the generator
            // receives through generationParameters.
            Vector2 spriteSize = creatureData.Metadata.Asset.size / worldScale;
            generationParameters.characterSize = Mathf.CeilToInt(Mathf.Max(spriteSize.x, spriteSize.y));

            StartCoroutine(levelGenerator.GenerateAllChunks(generationParameters, () =>
            {
                onProgress(1f);
                onEnd();
            }, null));
        }


        private void OnLoadComplete(object Sender, object[] Params)
        {
            Rect cameraBounds = Camera.main.WorldSpaceCameraRect();

            int[] doorPositions = levelGenerator.DoorPositions; // in grid positions
            // Door grid positions are scaled into world x, e.g. grid 10 with worldScale 4 becomes
            // 40.
            RunData.DoorPositions = new float[doorPositions.Length];
            for (int i = 0; i < doorPositions.Length; i++)
                RunData.DoorPositions[i] = doorPositions[i] * worldScale;
            RunData.EndPosition = levelGenerator.EndPosition * worldScale;


            SpawnChunks(cameraBounds);
            EventManager.Instance.PostNotification("LEVEL_READY", this, new object[0]);
        }


        void Update()
        {
            // Nothing spawns until both the chunks and the theme are loaded.
            if (levelGenerator.IsReady && levelGraphicManager.IsReady)
            {
                Rect cameraBounds = Camera.main.WorldSpaceCameraRect();
                SpawnChunks(cameraBounds);
            }
        }


        private void OnDestroy()
        {
            levelGraphicManager.UnloadCurrentTheme();
            ItemDatabase.Instance.Unload();
        }


        private void SpawnChunks(Rect cameraBounds)
        {
            // Keeps spawning until the next chunk would start beyond the camera's right edge plus
            // securityMargin, or the generator runs out; a chunk 16 cells wide with worldScale 4
            // advances currentX by 64.
            while (currentX < cameraBounds.xMax + securityMargin)
            {
                if (levelGenerator.MoveNext())
                {
                    Chunk chunk = levelGenerator.Current;

                    Debug.Log("spawn chunk: \n" + chunk);

                    // SpawnChunk must run before currentX is advanced, because every spawn helper
                    // uses currentX as the chunk's left edge.
                    SpawnChunk(chunk);
                    currentX += chunk.size.x * worldScale;
                }
                else
                {
                    break;
                }
            }
        }


        private void SpawnChunk(Chunk chunk)
        {
            List<WallRect> wallRects = new List<WallRect>();
            for (int x = 0; x < chunk.size.x; x++)
            {
                for (int y = 0; y < chunk.size.y; y++)
                {
                    // Centre of cell (x, y) relative to the chunk's left edge, e.g. cell (2, 0) at
                    // scale 4 is (10, 2).
                    Vector2 cellPosition = new Vector2((x + 0.5f) * worldScale, (y + 0.5f) * worldScale);
                    switch (chunk[x, y].type)
                    {
                        case CellType.Wall:
                            // Returns the top row the wall covers, so the loop's y++ resumes at
                            // the first cell above it.
                            y = ParseWallRect(x, y, chunk, wallRects);
                            break;
                        case CellType.Chest:
                            SpawnChest(cellPosition);
                            break;
                        case CellType.BigChest:
                            SpawnBigChest(cellPosition);
                            break;
                        case CellType.Coin:
                            SpawnCoin(cellPosition);
                            break;
                        case CellType.Key:
                            SpawnKey(cellPosition);
                            break;
                        case CellType.Mine:
                            SpawnMine(cellPosition);
                            break;
                        case CellType.GroundSpike:
                            SpawnGroundSpikes(cellPosition);
                            break;
                        case CellType.CeilingSpike:
                            SpawnCeilingSpikes(cellPosition);
                            break;
                        case CellType.Door:
                            SpawnDoor(cellPosition);
                            break;
                    }
                }
            }

            // Walls are spawned after all other cells of the chunk, from the rects collected
            // during the scan.
            foreach (WallRect wallRect in wallRects)
            {
                SpawnWall(wallRect);
            }
        }


        private int ParseWallRect(int x, int y, Chunk chunk, List<WallRect> wallRects)
        {
            WallRect wallRect = GetColumnFrom(x, y, chunk);
            wallRects.Add(wallRect);
            // Top row of the rect; for the single-cell rect from GetColumnFrom this is y itself.
            return (int)(wallRect.rect.y + wallRect.rect.height - 1);
        }

        private WallRect GetColumnFrom(int x, int y, Chunk chunk)
        {
            // Always a one-by-one rect at (x, y), so each wall cell becomes its own WallRect.
            return new WallRect(new DiscreteVector2(x, y), chunk, new UnityEngine.Rect(x, y, 1, 1));
        }


        private void SpawnWall(WallRect rect)
        {
            // Passes the chunk's left edge and worldScale so the graphics manager converts grid
            // cells to world space itself.
            levelGraphicManager.SpawnWall(rect, Vector2.right * currentX, worldScale);
        }

        private void SpawnChest(Vector2 position)
        {
            levelGraphicManager.SpawnChest(Vector2.right * currentX + position);
        }

        private void SpawnBigChest(Vector2 position)
        {
            levelGraphicManager.SpawnBigChest(Vector2.right * currentX + position);
        }

        private void SpawnCoin(Vector2 position)
        {
            levelGraphicManager.SpawnCoin(Vector2.right * currentX + position);
        }

        private void SpawnKey(Vector2 position)
        {
            levelGraphicManager.SpawnKey(Vector2.right * currentX + position);
        }

        private void SpawnMine(Vector2 position)
        {
            levelGraphicManager.SpawnMine(Vector2.right * currentX + position);
        }

        private void SpawnGroundSpikes(Vector2 position)
        {
            levelGraphicManager.SpawnGroundSpikes(Vector2.right * currentX + position);
        }

        private void SpawnCeilingSpikes(Vector2 position)
        {
            levelGraphicManager.SpawnCeilingSpikes(Vector2.right * currentX + position);
        }

        private void SpawnDoor(Vector2 position)
        {
            levelGraphicManager.SpawnDoor(Vector2.right * currentX + position);
        }
    }
}
