/*
 * The scene's full-screen gestures, on one object: a MetaGesture that reports each touch's life
 * and a SwipeGesture. Instance is set in Awake, so the object must be in the scene before any
 * creature or menu that listens to it is enabled.
 */
using TouchScript.Gestures;
using UnityEngine;

namespace MixyCreeps
{
    public class GestureSingleton : MonoBehaviour
    {
        public static GestureSingleton Instance { get; private set; }

        public MetaGesture MetaGesture
        {
            get { return GetComponent<MetaGesture>(); }
        }

        public SwipeGesture SwipeGesture
        {
            get { return GetComponent<SwipeGesture>(); }
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
