// Stand-in for UnityEngine.Camera: an orthographic view centred on its transform, orthographicSize
// half the view height and the screen's aspect, converting between screen pixels (origin bottom
// left) and world points. Camera.main is the first camera, in the order they were enabled, that is
// still enabled on an active object tagged MainCamera. It renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>The enabled cameras, in the order they were enabled.</summary>
        static readonly List<Camera> enabledCameras = new List<Camera>();

        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in enabledCameras)
                    if (c.go.IsLive && c.go.activeInHierarchy && c.go.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        internal override void EngineEnable() { enabledCameras.Add(this); }

        internal override void EngineDisable() { enabledCameras.Remove(this); }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            var offset = new Vector3((p.x / Screen.width * 2f - 1f) * w, (p.y / Screen.height * 2f - 1f) * h, p.z);
            return transform.position + transform.rotation * offset;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = orthographicSize, w = h * aspect;
            return new Vector3((local.x / w + 1f) / 2f * Screen.width, (local.y / h + 1f) / 2f * Screen.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
        }
    }
}
