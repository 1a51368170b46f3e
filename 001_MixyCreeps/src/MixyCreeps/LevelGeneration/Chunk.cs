/*
 * Holds a generated chunk as a grid of cells indexed [x, y] with y 0 at the bottom, plus its type,
 * size, start and end points and an optional path. Most mutators return the chunk itself so
 * generation steps can be chained. Cells start as CellType.None and are then filled from an image
 * or by area, dug out around path points, scattered with items on ground, ceiling or path cells,
 * and spikes are dropped onto walls. GeneratePath runs A* from startPoint to endPoint over this
 * chunk and stores the result in path.
 */
using MixyCreeps.LevelGeneration;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MixyCreeps.LevelGeneration
{
    public class Chunk
    {
        public enum ChunkType
        {
            Default,
            Door,
            End
        }

        public ChunkType type { get; private set; }
        public int Difficulty { get; set; }
        public int CoinCount { get; private set; }
        public DiscreteVector2 size { get; private set; }
        public List<Vector2> path;
        public LevelGenerator.SectionType SectionType { get; set; }

        private Vector2 startPoint, endPoint;
        private Rect fullRect { get { return new Rect(0, 0, size.x, size.y); } }

        /// <summary>
        /// Sized [size.x, size.y]; each element is a Cell object, and the random and list helpers
        /// change those objects in place.
        /// </summary>
        private Cell[,] cells;

        public Vector2 EndPoint { get { return endPoint; } }
        public Vector2 StartPoint { get { return startPoint; } }

        public Cell this[int x, int y]
        {
            get { return cells[x, y]; }
            set { cells[x, y] = value; }
        }

        public Chunk(DiscreteVector2 size, ChunkType type, Vector2 startPoint, Vector2 endPoint, int coinCount)
        {
            this.size = size;
            this.type = type;
            CoinCount = coinCount;
            cells = new Cell[size.x, size.y];
            // Every cell starts as its own Cell of type None, so later in-place type changes
            // affect only that cell.
            for (int x = 0; x < size.x; x++)
            {
                for (int y = 0; y < size.y; y++)
                {
                    cells[x, y] = new Cell(CellType.None);
                }
            }
            this.startPoint = startPoint;
            this.endPoint = endPoint;
        }

        public Chunk LoadFromImage(Texture2D texture)
        {
            // Leaves the chunk untouched when the texture's size differs from the grid; otherwise
            // pixel (i, j) sets cell (i, j) from its colour.
            if (size.x != texture.width || size.y != texture.height)
                return this;
            for (int i = 0; i < texture.width; i++)
            {
                for (int j = 0; j < texture.height; j++)
                {
                    this[i, j].type = Cell.GetTypeFromColor(texture.GetPixel(i, j));
                }
            }
            return this;
        }

        public Chunk Fill(CellType type)
        {
            return SetCells(fullRect, type);
        }

        /// <summary>
        /// Makes amount attempts, and an attempt only counts when the chosen ground cell is still
        /// None, so fewer than amount cells may change; returns true if at least one did.
        /// </summary>
        public bool SetRandomGroundCells(int amount, CellType type)
        {
            bool success = false;
            for (int i = 0; i < amount; i++)
            {
                Cell c = randomGroundCell;
                if (c.type == CellType.None)
                {
                    c.type = type;
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Same attempt rule as SetRandomGroundCells, for cells just below a wall or in the top
        /// row, but reports nothing.
        /// </summary>
        public Chunk SetRandomCeilCells(int amount, CellType type)
        {
            for (int i = 0; i < amount; i++)
            {
                Cell c = randomCeilCell;
                if (c.type == CellType.None)
                {
                    c.type = type;
                }
            }
            return this;
        }


        public Chunk GrowPath(List<Vector2> path, int size)
        {
            // size cells are spread around each path point on both axes: one on the point and the
            // rest split on each side, e.g. size 4 gives break_point 3, one cell left and two
            // right.
            int break_point = size - 1;
            for (int p = 0; p < path.Count; p++)
            {
                Vector2 pathPoint = path[p];
                int pathX = (int)pathPoint.x;
                int pathY = (int)pathPoint.y;
                // DigPath ignores out-of-range coordinates, so arms that run past the grid edges
                // have no effect there.
                DigPath(pathX, pathY);

                int verticalTop, verticalBottom;

                // Below the middle the downward reach is capped by the distance to row 0 and the
                // rest goes up, e.g. break_point 3 at y 0 gives 0 down and 3 up; above the middle
                // the same cap applies toward the top.
                if (pathPoint.y < this.size.y / 2)
                {
                    verticalBottom = Mathf.Min(break_point / 2, (int)pathPoint.y);
                    verticalTop = break_point - verticalBottom;
                }
                else
                {
                    verticalTop = Mathf.Min(break_point / 2, this.size.y - 1 - (int)pathPoint.y);
                    verticalBottom = break_point - verticalTop;
                }

                int halfLeftHorizontal = break_point / 2;
                int halfRightHorizontal = break_point - halfLeftHorizontal;

                for (int i = 1; i <= halfLeftHorizontal; i++)
                {
                    int dx = (int)pathPoint.x - i;
                    int dy = (int)pathPoint.y;
                    DigPath(dx, dy);
                }

                for (int i = 1; i <= halfRightHorizontal; i++)
                {
                    int dx = (int)pathPoint.x + i;
                    int dy = (int)pathPoint.y;
                    DigPath(dx, dy);
                }

                for (int i = 1; i <= verticalTop; i++)
                {
                    int dx = (int)pathPoint.x;
                    int dy = (int)pathPoint.y + i;
                    DigPath(dx, dy);
                }

                for (int i = 1; i <= verticalBottom; i++)
                {
                    int dx = (int)pathPoint.x;
                    int dy = (int)pathPoint.y - i;
                    DigPath(dx, dy);
                }
            }
            return this;
        }

        public Chunk PushBackFloatingSpikes()
        {
            for (int x = 0; x < this.size.x; x++)
            {
                for (int y = 0; y < this.size.y; y++)
                {
                    // Ground spikes move down and ceiling spikes up; all other cells are skipped.
                    int delta = 0;
                    switch (this[x, y].type)
                    {
                        case CellType.GroundSpike:
                            delta = -1;
                            break;
                        case CellType.CeilingSpike:
                            delta = 1;
                            break;
                        default:
                            continue;
                    }
                    int dy = y;
                    // Slides until the next cell is a wall or off the grid, e.g. a ground spike at
                    // y 5 above a wall at y 2 stops at y 3.
                    while (IsValidCoordinate(x, dy + delta) && this[x, dy + delta].type != CellType.Wall)
                    {
                        dy += delta;
                    }
                    if (dy != y)
                    {
                        CellType type = this[x, y].type;
                        this[x, y].type = CellType.None;
                        // The original cell is cleared either way, so a spike whose landing cell
                        // is occupied is removed.
                        if (this[x, dy].type == CellType.None)
                        {
                            this[x, dy].type = type;
                        }
                    }
                }
            }
            return this;
        }

        public Chunk SetRandomCellBlocks(int amount, CellType type, int maxX, int maxY, bool nonFloating = false)
        {
            for (int i = 0; i < amount; i++)
            {
                // nonFloating stretches each block to the floor or ceiling; see
                // GetRandomNonFloatingRect.
                Rect rect = nonFloating ? GetRandomNonFloatingRect(new DiscreteVector2(maxX, maxY)) : GetRandomRect(new DiscreteVector2(maxX, maxY));

                if (type == CellType.Coin)
                {
                    System.Console.WriteLine("coin area: x:{0},y:{1},w:{2},h:{3}", rect.x, rect.y, rect.width, rect.height);
                }

                SetCells(rect, type);
            }
            return this;
        }

        public int AddToPath(List<Vector2> path, int amount, CellType type)
        {
            int success = 0;

            List<Cell> pathCells = GetAllCellsOfType(CellType.Path);

            // Chooses a contiguous run of path cells in row order; e.g. 10 path cells and amount 3
            // gives start 0 to 6 and three changes, while fewer path cells than amount gives start
            // 0 and changes them all.
            int start = Random.Range(0, Mathf.Max(pathCells.Count - amount, 0));
            int end = Mathf.Min(amount, pathCells.Count - start);
            for (int i = 0; i < end; i++)
            {
                pathCells[start + i].type = type;
                success++;
            }

            return success;
        }


        public bool SetRandomCells(int amount, CellType type)
        {
            bool success = false;
            // At most amount cells, taken from the shuffled list of None cells; returns false when
            // no cell was changed.
            List<Cell> cells = GetRandomFreeCell(amount);
            if (cells.Count > 0)
            {
                SetCells(cells, type);
                success = true;
            }
            return success;
        }

        public void GeneratePath()
        {
            var searchParemeters = new AStarPathfinding.SearchParameters(startPoint, endPoint, this);
            var aStar = new AStarPathfinding.PathFinder(searchParemeters);
            // An empty result leaves any earlier path in place.
            var newPath = aStar.FindPath();
            if (newPath.Count > 0)
            {
                path = newPath;
            }
        }

        private List<Cell> GetAllCellsOfType(CellType type)
        {
            List<Cell> cells = new List<Cell>();
            // Scans row by row from the bottom, left to right within each row; AddToPath's
            // contiguous runs follow this order.
            for (int y = 0; y < size.y; y++)
            {
                for (int x = 0; x < size.x; x++)
                {
                    if (this[x, y].type == type)
                    {
                        cells.Add(this[x, y]);
                    }
                }
            }
            return cells;
        }

        private List<Cell> GetRandomFreeCell(int amount)
        {
            List<Cell> freeCells = GetAllCellsOfType(CellType.None);
            freeCells.Shuffle();
            if (amount < freeCells.Count)
            {
                freeCells.RemoveRange(amount, freeCells.Count - amount);
            }
            return freeCells;
        }

        private Rect GetRandomRect(DiscreteVector2 maxSize)
        {
            // Random.Range with ints excludes its upper bound, so width is 1 to maxSize.x - 1 and
            // x leaves room for the whole width inside the grid.
            int width = Random.Range(1, maxSize.x);
            int height = Random.Range(1, maxSize.y);
            int x = Random.Range(0, size.x - width);
            int y = Random.Range(0, size.y - height);
            return new Rect(x, y, width, height);
        }

        private Rect GetRandomNonFloatingRect(DiscreteVector2 maxSize)
        {
            Rect rect = GetRandomRect(maxSize);
            // Rects centred below the middle are stretched down to row 0, others up to the top
            // row; e.g. size.y 10 and rect y 2 height 3 (centre 3.5) becomes y 0 height 5.
            if (rect.center.y < size.y / 2)
            {
                rect.yMin = 0;
            }
            else
            {
                rect.yMax = size.y;
            }
            return rect;
        }

        private Cell randomGroundCell
        {
            get
            {
                // Picks x from 0 to size.x - 2 and y from 0 to size.y - 2, then drops down until
                // the cell below is a wall or row 0 is reached.
                DiscreteVector2 randomPos = new DiscreteVector2(Random.Range(0, size.x - 1), Random.Range(0, size.y - 1));
                while (randomPos.y > 0 && this[randomPos.x, randomPos.y - 1].type != CellType.Wall)
                {
                    randomPos.y--;
                }
                return this[randomPos.x, randomPos.y];
            }
        }

        private Cell randomCeilCell
        {
            get
            {
                DiscreteVector2 randomPos = new DiscreteVector2(Random.Range(0, size.x - 1), Random.Range(0, size.y - 1));
                // Rises from the random cell until the cell above is a wall or the top row is
                // reached.
                while (randomPos.y < size.y - 1 && this[randomPos.x, randomPos.y + 1].type != CellType.Wall)
                {
                    randomPos.y++;
                }
                return this[randomPos.x, randomPos.y];
            }
        }

        private void DigPath(int x, int y)
        {
            // Only in-range cells that Cell.IsObstacleOrFree accepts become Path.
            if (IsValidCoordinate(x, y) && Cell.IsObstacleOrFree(this[x, y].type))
                this[x, y].type = CellType.Path;
        }

        private bool IsValidCoordinate(int x, int y)
        {
            return x >= 0 && y >= 0 && x < size.x && y < size.y;
        }

        private Chunk SetCells(Rect area, CellType type)
        {
            // Covers columns area.x to area.x + width - 1 and the matching rows; the area must lie
            // inside the grid, because the indexer goes straight to the array.
            for (int x = (int)area.x; x < area.x + (int)area.width; x++)
            {
                for (int y = (int)area.y; y < area.y + (int)area.height; y++)
                {
                    this[x, y].type = type;
                }
            }
            return this;
        }

        private Chunk SetCells(IList<Cell> cells, CellType type)
        {
            foreach (Cell cell in cells)
            {
                cell.type = type;
            }
            return this;
        }

        public override string ToString()
        {
            string stringOutput = string.Empty;
            for (int y = 0; y < size.y; y++)
            {
                for (int x = 0; x < size.x; x++)
                {
                    // Rows are printed from the top row down, so the text shows the chunk the way
                    // it appears on screen.
                    stringOutput += this[x, size.y - y - 1];
                }
                stringOutput += "\n";
            }
            return stringOutput;
        }
    }
}
