/*
 * Camera that moves right at the creature metadata's constant speed instead of tracking the
 * creature. Init must run first, since it sets up the base cameras, stores the metadata and places
 * the camera relative to the target.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class CameraAutoScroll : CameraBehaviour
    {
        private const float SPEED_DELTA_THRESHOLD = .1f;

        CreatureMetadata metadata;


        public void Init(CreatureController target,CreatureMetadata metadata, Vector2 initPosition)
        {
            Init(initPosition);

            this.metadata = metadata;
            Target = target;
            
            offsetX = OffsetCamera(this.metadata.CameraOffset);
            transform.SetX(Target.PositionToFollow.Value.x + offsetX);
        }

        float OffsetCamera(float percentOffsetX)
        {
            var screenSpaceCameraRect = Camera.main.WorldSpaceCameraRect();
            // A percent of 0.5 gives no offset; with a view 20 units wide and 0.3, offset is -20 *
            // -0.2 = 4, so the target shows at 30% of the width (the size ratio is 1 right after
            // Init).
            var offset = -screenSpaceCameraRect.width * (percentOffsetX-.5f);

            return offset * (maxOrthographicSize / currentOrthographicSize);
        }

        protected override void LateUpdate()
        {
            // Frames with zero deltaTime, as while Time.timeScale is 0, leave the camera
            // untouched.
            if(isPlaying && Time.deltaTime>0)
            {

                base.LateUpdate();

                transform.SetX(transform.position.x + (metadata.speed * Time.deltaTime));
            }
        }
        public override float Speed => metadata == null ? 0 : metadata.speed;
    }
}
