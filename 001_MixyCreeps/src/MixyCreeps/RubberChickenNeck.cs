/*
 * Stretches the neck sprite between body and head each frame. It places the neck at the body,
 * rotates it toward the head, and sets its x scale to the distance times neckScaleMagicNumber.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class RubberChickenNeck : MonoBehaviour
    {
        [SerializeField]
        private Transform ChickenHead;
        [SerializeField]
        private Transform ChickenBody;

        private float neckScaleMagicNumber = 4.4f;
        //--------------------------------------------------------------------------------------------------------------
        void LateUpdate()
        {
            // LateUpdate runs after every Update, so the head position set this frame is already
            // in place.
            transform.position = ChickenBody.position;

            Vector2 distance = ChickenHead.position - ChickenBody.position;
            float angle = MathExtension.Angle(distance, true);
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));

            Vector3 scale = transform.localScale;
            scale.x = Vector2.Distance(ChickenBody.position, ChickenHead.position) * neckScaleMagicNumber;
            transform.localScale = scale;
        }
    }
}
