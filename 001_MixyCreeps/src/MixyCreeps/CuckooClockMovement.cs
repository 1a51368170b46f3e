/*
 * Runs the cuckoo clock's launch sequence as a four-state machine. In Rotation the cannon sweeps
 * and a touch moves to Charge. In Charge the power bar runs and a second touch fires. Shoot opens
 * the door and waits waitShoot seconds before launching the bullet. Run hands the bullet its
 * per-frame update and reports death to the creature controller. Held touches reach the bullet
 * through FixedUpdate, and collisions are passed on as bounces or death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class CuckooClockMovement : CreatureMovement
    {
        [Header("GameDesign")]
        [SerializeField] private float maxForce = 200;
        [SerializeField] private float waitShoot = 0.5f;

        [Header("Internal References")]
        [SerializeField] private Transform bulletDoor;
        [SerializeField] private CuckkoClockBullet bullet;
        [SerializeField] private CuckooClockPowerBar powerBar;
        [SerializeField] private CuckooClockCannon cannon;
        [SerializeField] GameObject blower;

        [SerializeField] States state;


        enum States
        {
            Rotation,
            Charge,
            Shoot,
            Run
        }

        TouchTracking touchTracking;
        List<GameObject> listBlowers;

        /// <summary>
        /// Count of decorative blower copies created in Awake and fanned out in Update.
        /// </summary>
        int numberBlowers = 10;

        void Awake()
        {
            touchTracking = GetComponent<TouchTracking>();
            bulletDoor.gameObject.SetActive(false);
            state = States.Rotation;
            powerBar.gameObject.SetActive(false);
            // bullet.Init must come first because it assigns col2d, which the next line reads.
            bullet.Init();
            groundYOffset = bullet.col2d.radius * 1.2f;
            listBlowers = new List<GameObject>();

            for (int i = 0; i < numberBlowers; i++)
            {
                GameObject o = Instantiate(blower);
                // Even copies sit one unit behind the cannon and odd copies two units behind, with
                // odd copies 5% narrower, so the layers stay visible.
                o.transform.position = new Vector3(cannon.transform.position.x, cannon.transform.position.y, ((i % 2) == 0 ? cannon.transform.position.z + 1 : cannon.transform.position.z + 2));
                o.transform.localScale = new Vector3((i % 2) == 0 ? o.transform.localScale.x : o.transform.localScale.x * .95f, transform.localScale.y, transform.localScale.z);
                o.transform.SetParent(transform);
                listBlowers.Add(o);
            }

        }
        protected override void OnEnable()
        {
            base.OnEnable();
            touchTracking.OnStartTracking += TouchTracking_OnStartTracking;
        }

        protected override void OnDisable()
        {
            touchTracking.OnStartTracking -= TouchTracking_OnStartTracking;
            base.OnDisable();
        }

        private void TouchTracking_OnStartTracking(TouchTracking.TrackedTouch obj)
        {
            // Only Rotation and Charge react to a new touch; in Shoot and Run taps start nothing,
            // and a held touch is read through currentTouch instead.
            switch (state)
            {
                case States.Rotation:
                    powerBar.gameObject.SetActive(true);
                    state = States.Charge;
                    break;

                case States.Charge:

                    powerBar.gameObject.SetActive(false);
                    // Force comes from the power bar level scaled to maxForce, and the aim is the
                    // cannon angle at this moment, since the cannon stops sweeping once charging
                    // starts.
                    StartCoroutine(Shoot(powerBar.GetSizeToForce(maxForce), cannon.angle));
                    EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.COCKOO_LAUNCH);
                    state = States.Shoot;

                    break;
            }
        }



        private void Update()
        {
            switch (state)
            {
                case States.Rotation:
                    cannon.Run();
                    break;

                case States.Charge:
                    powerBar.Run();
                    break;

                case States.Run:
                    // The death callback fires when the bullet reports it has slowed below its
                    // dying speed.
                    bullet.Run(IsOnGround(bullet.transform.position), () => { creatureController.Die(new CauseOfEndLevel(CauseType.Other)); });
                    break;
            }

            for (int i = 0; i < numberBlowers; i++)
            {
                // Blowers fan out evenly below the cannon angle: with angle 30 they get 0, 3, 6 …
                // 27 degrees.
                float angle = i * cannon.angle / numberBlowers;
                listBlowers[i].transform.eulerAngles = new Vector3(0, 0, angle);
            }

        }

        private void FixedUpdate()
        {
            // Called every physics step in every state; the flag tells the bullet whether a finger
            // is currently down.
            bullet.Control(touchTracking.currentTouch != null, Time.fixedDeltaTime);
        }

        IEnumerator Shoot(float force, float angle)
        {
            bulletDoor.gameObject.SetActive(true);
            yield return new WaitForSeconds(waitShoot);
            // The bullet launches from the cannon's position, not from the door.
            bullet.Shoot(cannon.transform.position, angle, force);
            state = States.Run;

        }

        public override void OnCollision(Item item)
        {
            // While turbo is active, collisions are ignored entirely.
            if (!bullet.isTurbo)
            {
                if (item is Wall)
                {
                    // Hitting a wall below fast speed ends the level; a wall hit at speed, and any
                    // other item, only bounces the bullet.
                    if (bullet.rb2d.velocity.magnitude < bullet.fastSpeed)
                    {
                        bullet.Destroy();
                        creatureController.Die(new CauseOfEndLevel(CauseType.Item, item));
                    }
                }
                bullet.Impulse();
            }
        }

    }
}
