/*
 * Wraps one scenery layer object whose collider box gives its width and edges, and which hands
 * positioning to its Parallax component. LandscapeGroup places each element through
 * SetupInitialPosition, nudges it every frame through UpdateParallaxPosition, and recycles it
 * through the nested Pool, whose obtain and free calls just toggle the object active. Awake must
 * run before any of these, because it caches the collider and Parallax components they use.
 */
using MixyCreeps;
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
    public class LandscapeElement : MonoBehaviour, Poolable
    {
        public enum ElementType
        {
            Tileable,
            Random
        }

        [SerializeField] private ElementType type = ElementType.Random;

        private BoxCollider2D col2d;
        private Parallax parallax;

        /// <summary>
        /// Taken from the collider's size, not scaled by the transform; Left and Right are the
        /// centre x minus and plus half this width.
        /// </summary>
        public Vector2 Size
        {
            get { return col2d.size; }
        }

        public float Right
        {
            get { return transform.position.x + Size.x / 2; }
        }

        public float Left
        {
            get { return transform.position.x - Size.x / 2; }
        }

        public ElementType Type
        {
            get { return type; }
        }

        private void Awake()
        {
            col2d = GetComponent<BoxCollider2D>();
            parallax = GetComponent<Parallax>();
        }

        public void SetupInitialPosition(Vector2 position, Vector2 cameraPosition)
        {
            parallax.Setup(position, cameraPosition);
        }

        public void UpdateParallaxPosition(Vector2 cameraPosition)
        {
            parallax.UpdatePosition(cameraPosition);
        }

        /// <summary>
        /// Re-places the element 160 world units right of its current position, e.g. x 12 becomes
        /// 172, and lets Parallax set up again from there.
        /// </summary>
        public void MoveForward(Vector2 cameraPosition)
        {
            SetupInitialPosition((Vector2) transform.position + Vector2.right * 80 * 2, cameraPosition);
        }

        #region Poolable

        public void OnObtain()
        {
            gameObject.SetActive(true);
        }

        public void OnFree()
        {
            gameObject.SetActive(false);
        }

        public void Erase()
        {
            Destroy(gameObject);
        }

        public class Pool : Pool<LandscapeElement>
        {
            private LandscapeElement prefab;

            public Pool(LandscapeElement prefab)
            {
                this.prefab = prefab;
            }

            /// <summary>
            /// Each new pooled object is a fresh copy of the prefab given to the constructor.
            /// </summary>
            protected override LandscapeElement NewObject()
            {
                return Instantiate(prefab);
            }
        }

        #endregion
    }
}
