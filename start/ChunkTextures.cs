/*
 * The door and end chunk textures that LevelGenerator loads through Chunk.LoadFromImage: 16x9
 * pixels, one per cell, in ColorMapping's colours. The rows below are written top row first.
 * A door chunk is open everywhere but its door, in the first column at mid height, so any row
 * coming in connects to any row going out once the door is open; a closed door holds the
 * creature at the chunk's start, where RunData caps the distance. The end chunk is the third door
 * with the big chest in the middle of the chunk, where the camera stops.
 */
using System.Collections.Generic;
using MixyCreeps.LevelGeneration;
using UnityEngine;

namespace MixyCreeps.Start
{
    public static class ChunkTextures
    {
        private static readonly Dictionary<char, Color32> colours = new Dictionary<char, Color32>
        {
            { '.', ColorMapping.white },
            { 'D', ColorMapping.brown },
            { 'C', ColorMapping.gold }
        };

        private const string Free = "................";

        public static Texture2D Door
        {
            get { return Build(Free, Free, Free, Free, "D...............", Free, Free, Free, Free); }
        }

        public static Texture2D End
        {
            get { return Build(Free, Free, Free, Free, "D.......C.......", Free, Free, Free, Free); }
        }

        private static Texture2D Build(params string[] rows)
        {
            var texture = new Texture2D(rows[0].Length, rows.Length);
            for (int row = 0; row < rows.Length; row++)
                for (int x = 0; x < rows[row].Length; x++)
                    texture.SetPixel(x, rows.Length - 1 - row, colours[rows[row][x]]);
            texture.Apply();
            return texture;
        }
    }
}
