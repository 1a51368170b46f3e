/*
 * The run group: the level, the creature's game manager, the HUD and the run's popups.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class SceneBuilders
    {
        static void Run()
        {
        }
    }
}
