/*
 * Defines a fixed palette and a two-way, one-to-one map between each color and a cell type. A
 * color read from an image can then be turned into a cell type, and a cell type turned back into
 * its color.
 */
using UnityEngine;

namespace MixyCreeps.LevelGeneration
{
  public static class ColorMapping
  {
    /// <summary>
    /// The float colors become Color32 through implicit conversion, so map lookups compare byte
    /// values. Brown and gold are given as bytes directly.
    /// </summary>
    public static readonly Color32
      white = new Color(1f, 1f, 1f, 1f),
      black = new Color(0f, 0f, 0f, 1f),
      red = new Color(1f, 0f, 0f, 1f),
      green = new Color(0f, 1f, 0f, 1f),
      blue = new Color(0f, 0f, 1f, 1f),
      yellow = new Color(1f, 1f, 0f, 1f),
      cyan = new Color(0f, 1f, 1f, 1f),
      magenta = new Color(1f, 0f, 1f, 1f),
      orange = new Color(1f, 0.5f, 0f, 1f),
      lime = new Color(0.5f, 1f, 0f, 1f),
      gray = new Color(0.5f, 0.5f, 0.5f, 1f),
      pink = new Color(1f, 0.5f, 0.5f, 1f),
      brown = new Color32(127, 63, 000, 255),
      gold = new Color32(255, 190, 78, 255);

    public static BiDictionaryOneToOne<Color32, CellType> map = new BiDictionaryOneToOne<Color32, CellType>
    {
      { white, CellType.None },
      { pink, CellType.Path },
      { black, CellType.Wall },
      { red, CellType.Mine },
      { green, CellType.GroundSpike },
      { blue, CellType.CeilingSpike },
      { yellow, CellType.Coin },
      { cyan, CellType.Key },
      { orange, CellType.Chest },
      { gold, CellType.BigChest },
      { brown, CellType.Door }
    };
  }
}
