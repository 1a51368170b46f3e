/*
 * A per-creature settings asset holding the camera mode a level uses for the creature, a camera
 * offset, and the creature's size and speed.
 */
using UnityEngine;

namespace MixyCreeps
{
    [CreateAssetMenu(fileName = "CreatureMetadata", menuName = "ScriptableObjects/CreatureMetadata")]
    public class CreatureMetadata : AutoSavedScriptableObject
    {
        public enum CameraType
        {
            AutoScroll, Follow
        }

        [Header("Camera")]
        public CameraType cameraType;
        public float CameraOffset;

        [Header("Space-Time parameters")]
        public Vector2 size;
        public float speed;
    }
}
