/*
 * Flies the creature at a constant horizontal speed while tilting the device pushes it up or down:
 * Update samples the accelerometer and FixedUpdate turns it into a vertical force.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class AstronautMovement : CreatureMovement
    {
        [Header("FakeControls")]
        [SerializeField][Range(-1,1)] private float direction;
        
        [Header("GameDesign")]
        [SerializeField] private float gravityForce = 1;
        [SerializeField] private float maxSpeed = 100;
        
        public Vector3 gravityDirection;

        private void Awake()
        {
            mainRb2d = GetComponent<Rigidbody2D>();
        }

        private void Update()
        {
            gravityDirection = new Vector3(Input.acceleration.x, Input.acceleration.y, 0);
        }
        
        private void FixedUpdate()
        {
            // Normalizing keeps only the tilt direction: acceleration (0,-1) gives full downward
            // force and (1,0) gives none.
            mainRb2d.AddForce(Vector2.up * gravityDirection.normalized.y * gravityForce);
            var velocity = mainRb2d.velocity;
            velocity.x = BaseSpeed;
            velocity.y = Mathf.Clamp(velocity.y, -maxSpeed, maxSpeed);
            mainRb2d.velocity = velocity;
        }
    }
}
