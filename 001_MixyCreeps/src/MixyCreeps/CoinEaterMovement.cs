/*
 * Drives a creature in one of four axis directions chosen by swipes, at BaseSpeed, while the skull
 * and jaw rock on sine waves. It listens to the shared GestureSingleton swipe gesture while
 * enabled. On disable it unsubscribes only if that singleton still exists. A swipe shorter in
 * world units than the collider's diameter is ignored. A longer one snaps to its main axis and
 * sets the movement, the rotation and a y flip for leftward travel.
 */
using UnityEngine;
using TouchScript.Gestures;
using DG.Tweening;
using System;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class CoinEaterMovement : CreatureMovement
    {
        [SerializeField]
        Transform jaw;
        [SerializeField]
        Transform skull;

        float bodyInc;
        float jawInc;

        [SerializeField][Header("GameDesign")]
        float bodyMaxAngleOffset = 25.0f;
        [SerializeField]
        float bodySpeed = 2.0f;
        [SerializeField]
        float jawMaxAngleOffset = -25.0f;
        [SerializeField]
        float jawSpeed = 4.0f;

        float size;

        Vector2 movement;

        void Awake()
        {
            // The collider's diameter is the shortest swipe, measured in world units, that can
            // change direction.
            size = GetComponent<CircleCollider2D>().radius * 2.0f;
            movement = Vector2.right;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            GestureSingleton.Instance.SwipeGesture.Swiped += SwipeGesture_Swiped;
        }

        protected override void OnDisable()
        {
            if (GestureSingleton.Instance)
            {
                GestureSingleton.Instance.SwipeGesture.Swiped -= SwipeGesture_Swiped;

            }
            base.OnDisable();
        }

        void SwipeGesture_Swiped(object sender, EventArgs e)
        {
            SwipeGesture gesture = (SwipeGesture)sender;

            // Mapping both the swipe vector and the screen origin through the camera and
            // subtracting removes the camera's offset and leaves the swipe's world length.
            float swipeMagnitude = (Camera.main.ScreenToWorldPoint(gesture.ScreenSwipeVector) - Camera.main.ScreenToWorldPoint(Vector2.zero)).magnitude;

            if (swipeMagnitude > size)
            {
                Vector2 swipeDir = gesture.ScreenSwipeVector.normalized;
                
                // A swipe of (0.8, -0.6) snaps to (1, 0); when both parts are equal in size it
                // goes vertical.
                if (Math.Abs(swipeDir.x) > Math.Abs(swipeDir.y))
                {
                    swipeDir.x = Math.Sign(swipeDir.x);
                    swipeDir.y = 0;
                }
                else
                {
                    swipeDir.x = 0;
                    swipeDir.y = Math.Sign(swipeDir.y);
                }

                movement = swipeDir;
                
                // Set rotation
                transform.rotation = Quaternion.Euler(0, 0, swipeDir.Angle(true));

                // Set scale 
                if (swipeDir.Angle(true) == 180.0f)
                {
                    // Heading left rotates the creature 180 degrees, which would draw it upside
                    // down; a y scale of -1 mirrors it back.
                    transform.localScale = new Vector2(1, -1);
                }
                else
                {
                    transform.localScale = new Vector2(1, 1);
                }
            }
        }

        void FixedUpdate()
        {
            // direction is always 1 here, so movement alone sets where the creature goes.
            int direction = 1;

            // Move
            transform.position += (Vector3)movement * BaseSpeed * direction * Time.fixedDeltaTime;
        }

        void Update()
        {
            bodyInc += bodySpeed * Time.deltaTime;
            // Sine is moved from -1..1 into 0..1, so the skull swings between 0 and
            // bodyMaxAngleOffset degrees; at bodySpeed 2 a full swing takes one second.
            float rad = (Mathf.Sin(bodyInc * Mathf.PI) + 1.0f) / 2.0f;
            skull.localRotation = Quaternion.Euler(new Vector3(0, 0, rad * bodyMaxAngleOffset));

            jawInc += jawSpeed * Time.deltaTime;
            rad = (Mathf.Sin(jawInc * Mathf.PI) + 1.0f) / 2.0f;
            jaw.localRotation = Quaternion.Euler(new Vector3(0, 0, rad * jawMaxAngleOffset));

            // Keeps the jaw at world z 1 every frame after its rotation is set.
            jaw.position = new Vector3(jaw.position.x, jaw.position.y, 1);
        }
    }
}
