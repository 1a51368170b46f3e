/*
 * Camera that keeps its target at a fixed fraction of the screen width from the left edge and
 * never scrolls back left of where Init placed it. When the target has no follow position, it
 * keeps moving at the creature's metadata speed. It measures its own speed from its movement
 * between frames.
 */
using MixyCreeps.LevelGeneration;
using UnityEngine;

namespace MixyCreeps
{
    public class CameraFollow : CameraBehaviour
    {
        float startX;

        float lastX;
        CreatureMetadata metaData;
        

        private void Start()
        {
            lastX = transform.position.x;
        }

        /// <summary>
        /// Inits the position for camera to follow.
        /// </summary>
        /// <param name="target">Target creature to follow</param>
        /// <param name="offsetX">Percent of screen width for offset</param>
        public void Init(CreatureController target, float offsetX,Vector2 initPosition)
        {
            Init(initPosition);
            transform.SetX(0);
            this.offsetX = offsetX;

            if(target != null)
            {
                Target = target;
                metaData = Target.CreatureData.Metadata.Asset;

                var rect = Camera.main.WorldSpaceCameraRect();
                float offset = rect.width * this.offsetX;

                // Camera X = target + width/2 - width*offsetX; with width 20 and offsetX 0.25 the
                // camera is at target + 5, putting the target 5 units, 25%, from the left edge.
                transform.position = new Vector3(Target.PositionToFollow.Value.x + (rect.width * 0.5f) - offset, transform.position.y, transform.position.z);
                startX = transform.position.x;
            }
        }

        protected override void LateUpdate()
        {
            if (isPlaying)
            {
                base.LateUpdate();
                var rect = Camera.main.WorldSpaceCameraRect();
                float offset = rect.width * offsetX;
                
                float x = 0;
                if (Target.PositionToFollow != null)
                    x = Mathf.Max(startX,Target.PositionToFollow.Value.x + (rect.width * 0.5f) - offset);
                else
                    x = transform.position.x + metaData.speed * Time.deltaTime;

                

                transform.SetX(x);
                // Speed comes from the real movement, so it is 0 while the camera is held at
                // startX.
                speed = (x - lastX) / Time.deltaTime;
                lastX = transform.position.x;
            }
        }
    }
}
