/*
 * The flappy horn's wing. Flutt beats it down at once; it then swings back to its rest pose,
 * raised while the creature rises and lowered while it falls (SetIdleUP, set every frame by the
 * movement).
 */
using UnityEngine;

namespace MixyCreeps
{
    public class FlappyHornWing : MonoBehaviour
    {
        [SerializeField] private float upAngle = 30;
        [SerializeField] private float downAngle = -20;
        [SerializeField] private float beatAngle = -70;
        [SerializeField] private float returnSpeed = 10;

        private float restAngle;
        private float angle;

        public void Flutt()
        {
            angle = beatAngle;
        }

        public void SetIdleUP(bool up)
        {
            restAngle = up ? upAngle : downAngle;
        }

        private void Update()
        {
            angle = Mathf.Lerp(angle, restAngle, returnSpeed * Time.deltaTime);
            transform.localEulerAngles = new Vector3(0, 0, angle);
        }
    }
}
