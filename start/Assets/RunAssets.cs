/*
 * The run's Resources assets: the item database, the theme database with its theme, and the level
 * chunk textures.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class GameAssets
    {
        static void RegisterRun()
        {
        }
    }
}
