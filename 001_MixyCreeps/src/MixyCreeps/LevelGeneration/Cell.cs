/*
 * Holds the kind of one level square, with static helpers that sort kinds into bonuses, obstacles
 * and free squares, and that check a chunk for obstacles along a plus shape around a point. Text
 * and colour conversions map kinds to one character each, or to colours through ColorMapping's
 * two-way map.
 */
using UnityEngine;

namespace MixyCreeps.LevelGeneration 
{
	public class Cell
	{
		public CellType type;

		public Cell(CellType type)
		{
			this.type = type;
		}

		public Cell(params CellType[] types)
		{
			// The integer Random.Range excludes its maximum, so each given kind is equally likely,
			// and an empty array makes the index 0 fail.
			type = types[Random.Range(0, types.Length)];
		}

		public static bool IsBonus(CellType type)
		{
			return type == CellType.Coin || type == CellType.Key || type == CellType.Chest || type == CellType.BigChest;
		}

		public static bool IsObstacle(CellType type)
		{
            return type == CellType.Wall || type == CellType.Mine || type == CellType.GroundSpike || type == CellType.CeilingSpike;
		}

		public static bool IsObstacleOrFree(CellType type)
		{
			return IsObstacle(type) || type == CellType.None;
		}

		public static bool IsObstacleWithSize(Chunk chunk, int x, int y, int size = 1)
		{
			bool isObstacle = IsObstacle(chunk[x, y].type);
			// The check grows outward one step at a time and stops at the first hit. For example,
			// size 2 at (5,5) checks (5,5), then (4,5), (6,5), (5,4) and (5,6), then the squares
			// two away.
			for (int i = 1; i <= size; i++)
			{
				isObstacle = isObstacle ||
						   IsObstacle(chunk[(x + i), y].type) || 
						   IsObstacle(chunk[(x - i), y].type) ||
						   IsObstacle(chunk[x, y + i].type) ||
						   IsObstacle(chunk[x, y - i].type);

				if (isObstacle)
					break;
			}
			return isObstacle;
		}

		public override string ToString()
		{
			switch (type)
			{
				// Bonuses
				case CellType.BigChest: return "C";
				case CellType.Chest: return "c";
				case CellType.Coin: return "o";
				case CellType.Key: return "k";

				// Obstacles
				case CellType.CeilingSpike: return "v";
				case CellType.GroundSpike: return "^";
				case CellType.Mine: return "*";
				case CellType.Wall: return "#";

				case CellType.Door: return "D";

				// None and Path both print as a space, so printed text cannot tell them apart.
				case CellType.None:
				case CellType.Path: return " ";

				// A kind with no case here throws, so each new kind needs its own character.
				default: throw new System.Exception("CellType not recognized: " + type);
			}
		}
		public static CellType GetTypeFromColor(Color color)
		{
			// The lookup converts the colour to Color32, so it matches only on exact 0–255 channel
			// values.
			return ColorMapping.map.GetByFirst(color);
		}
        public static Color GetColorFromType(CellType type)
        {
            return ColorMapping.map.GetBySecond(type);
        }
    }
}
