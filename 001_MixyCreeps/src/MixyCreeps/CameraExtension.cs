/*
 * Camera helper: the world-space rectangle an orthographic camera sees, centred on the camera,
 * twice the orthographic size high and as wide as the screen's aspect makes it.
 */
using UnityEngine;

namespace MixyCreeps
{
    public static class CameraExtension
    {
        public static Rect WorldSpaceCameraRect(this Camera camera)
        {
            float height = camera.orthographicSize * 2f;
            float width = height * camera.aspect;
            Vector3 center = camera.transform.position;

            return new Rect(center.x - width / 2f, center.y - height / 2f, width, height);
        }
    }
}
