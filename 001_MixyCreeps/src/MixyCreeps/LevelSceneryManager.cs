/*
 * Declares an empty scenery manager class with no members or behaviour.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class LevelSceneryManager
    {
    }
}
