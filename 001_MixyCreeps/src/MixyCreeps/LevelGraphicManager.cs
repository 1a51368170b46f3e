/*
 * Spawns the visual and gameplay objects of a level from the currently loaded theme's pools.
 * LoadNextTheme must complete first, since every spawn obtains objects from currentTheme and
 * Update does nothing until IsReady is set. On its first ready frame Update instantiates the
 * theme's landscape group and starts three cursors at the camera's left edge, then each frame
 * extends background, ceiling and floor tiles rightwards past the camera. LevelBuilder calls the
 * public Spawn methods with world positions, and every spawned object is parented under this
 * object.
 */
using MixyCreeps.LevelGeneration;
using UnityEngine;

namespace MixyCreeps
{
    public class LevelGraphicManager : MonoBehaviour
    {

        public float LoadingProgress { get; private set; }
        public bool IsReady { get; private set; }

        /// <summary>
        /// Set by OnThemeLoaded and cleared by UnloadCurrentTheme; all spawn methods obtain their
        /// objects from it.
        /// </summary>
        private Theme currentTheme;

        /// <summary>
        /// Right end, in world x, of the last tile placed in each row; the next tile of that row is
        /// placed here.
        /// </summary>
        private float currentBackgroundX = 0f;
        private float currentFloorX = 0f;
        private float currentCeilingX = 0f;

        private bool isStarting = true;

        public void LoadNextTheme(System.Action callback = null)
        {
            // Cleared first so Update and LevelBuilder pause until the new theme arrives.
            IsReady = false;
            // Always loads the first name the database returns; progress goes to LoadingProgress
            // and completion to OnThemeLoaded.
            ThemeDatabase.Instance.LoadThemeAsync(
                ThemeDatabase.Instance.GetAllThemeName()[0],
                (Theme theme) => OnThemeLoaded(theme, callback),
                (float p) => LoadingProgress = p);
        }

        void OnThemeLoaded(Theme theme, System.Action callback = null)
        {
            currentTheme = theme;
            IsReady = true;
            if (callback != null)
                callback();
        }

        void Update()
        {
            if (!IsReady) return;

            Rect worldSpaceCameraRect = Camera.main.WorldSpaceCameraRect();

            // Runs once: the landscape and the tile cursors are set up on the first frame a theme
            // is ready.
            if (isStarting)
            {
                SpawnLandscape();
                isStarting = false;

                currentBackgroundX = worldSpaceCameraRect.xMin;
                currentCeilingX = worldSpaceCameraRect.xMin;
                currentFloorX = worldSpaceCameraRect.xMin;
            }

            // fill the background with tiles while under the camera
            while (currentBackgroundX <= worldSpaceCameraRect.xMax)
            {
                Background nextBackground = SpawnNextBackground(new Vector2(currentBackgroundX, 0));
                // Each fill loop relies on tiles having a positive width, otherwise its cursor
                // never moves and the loop never ends.
                currentBackgroundX += nextBackground.Width;
            }

            // fill the ceiling with tiles while under the camera
            while (currentCeilingX <= worldSpaceCameraRect.xMax)
            {
                Ceiling nextCeiling = SpawnNextCeiling(new Vector2(currentCeilingX, 0));
                currentCeilingX += nextCeiling.Size.x;
            }

            // fill the ground with tiles while under the camera
            while (currentFloorX <= worldSpaceCameraRect.xMax + 20)
            {
                // The floor row is kept 20 units further ahead than the background and ceiling
                // rows.
                Ground nextFloor = SpawnNextFloor(new Vector2(currentFloorX, 0));
                currentFloorX += nextFloor.Size.x;
            }
        }

        private Ground SpawnNextFloor(Vector2 position)
        {
            return SpawnItem<Ground>(position);
        }

        private Ceiling SpawnNextCeiling(Vector2 position)
        {
            return SpawnItem<Ceiling>(position);
        }

        public void UnloadTheme(Theme theme)
        {
            theme.ResetPools();
            ThemeDatabase.Instance.UnloadTheme(theme);
        }

        public void UnloadCurrentTheme()
        {
            // The field is cleared before unloading so nothing keeps using the theme being
            // unloaded through currentTheme.
            Theme t = currentTheme;
            currentTheme = null;
            UnloadTheme(t);
        }

        private T SpawnItem<T>(Vector2 position) where T : Item
        {
            // Obtains a pooled item of type T from the theme, then places it and parents it under
            // this object; shared by all typed spawn methods.
            T item = currentTheme.Obtain<T>();
            item.transform.position = position;
            item.transform.SetParent(transform);
            return item;
        }

        private void SpawnLandscape()
        {
            LandscapeGroup landscapeGroup = Instantiate(currentTheme.Landscape);
            landscapeGroup.transform.SetParent(transform);
        }

        private Background SpawnNextBackground(Vector2 position)
        {
            Background background = currentTheme.ObtainBackground();
            background.transform.position = position;
            background.transform.SetParent(transform);
            return background;
        }

        private WallPart SpawnWallPart(Vector2 position)
        {
            return SpawnItem<WallPart>(position);
        }

        public Chest SpawnChest(Vector2 position)
        {
            Chest chest = SpawnItem<Chest>(position);
            // Chests get this manager's SpawnCoin, so coins they release come from the same theme
            // pool.
            chest.CoinSpawner = SpawnCoin;
            return chest;
        }

        public BigChest SpawnBigChest(Vector2 position)
        {
            BigChest chest = SpawnItem<BigChest>(position);
            chest.CoinSpawner = SpawnCoin;
            return chest;
        }

        public Coin SpawnCoin(Vector2 position)
        {
            return SpawnItem<Coin>(position);
        }

        public Key SpawnKey(Vector2 position)
        {
            return SpawnItem<Key>(position);
        }

        public Mine SpawnMine(Vector2 position)
        {
            return SpawnItem<Mine>(position);
        }

        public GroundSpikes SpawnGroundSpikes(Vector2 position)
        {
            return SpawnItem<GroundSpikes>(position);
        }

        public CeilingSpikes SpawnCeilingSpikes(Vector2 position)
        {
            return SpawnItem<CeilingSpikes>(position);
        }

        public Door SpawnDoor(Vector2 position)
        {
            return SpawnItem<Door>(position);
        }

        public Wall SpawnWall(WallRect wallRect, Vector2 offset, float scale)
        {
            Wall wall = currentTheme.Obtain<Wall>();
            // The wall root sits at the rect's centre in world space, e.g. rect (3, 2, 1, 1) with
            // scale 4 and offset (64, 0) gives (78, 10).
            wall.transform.position = offset + wallRect.rect.center * scale;
            wall.transform.SetParent(transform);
            wall.SetupCollision(wallRect.rect.size * scale);
            for (int x = 0; x < wallRect.rect.width; x++)
            {
                for (int y = 0; y < wallRect.rect.height; y++)
                {
                    // One part per grid cell, each centred in its cell like the single-cell items
                    // LevelBuilder spawns.
                    Vector2 localPosition = new Vector2((wallRect.rect.xMin + x + 0.5f) * scale, (wallRect.rect.yMin + y + 0.5f) * scale);
                    WallPart part = SpawnWallPart(offset + localPosition);

                    DiscreteVector2 gridPosition = new DiscreteVector2(wallRect.position.x + x, wallRect.position.y + y);
                    // A part is a border when it is in the chunk's first column or the cell to its
                    // left is not a wall; the x == 0 test runs first so the chunk is never indexed
                    // at -1.
                    part.IsBorder = gridPosition.x == 0 || wallRect.chunk[gridPosition.x - 1, gridPosition.y].type != CellType.Wall;

                    wall.AddPart(part);
                }
            }
            return wall;
        }
    }
}
