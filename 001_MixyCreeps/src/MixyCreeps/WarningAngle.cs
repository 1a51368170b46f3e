/*
 * Each time the object is enabled, gives it a fresh random roll about the Z axis between the two
 * serialized bounds, replacing its earlier rotation.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class WarningAngle : MonoBehaviour
    {
        [SerializeField]
        private float maxAngle = 40f;

        [SerializeField]
        private float minAngle = -40f;

        private void OnEnable()
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(minAngle, maxAngle)));
        }
    }
}
