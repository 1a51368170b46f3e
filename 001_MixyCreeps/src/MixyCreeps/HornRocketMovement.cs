/*
 * Drives a three-stage rocket creature. During the countdown, IncrementSize raises a charge that
 * drains every frame, and the body is squashed to show it. Near the end of the countdown, the
 * SetNormalSize coroutine restores the body's shape and turns the charge into an impulse between
 * minImpulse and maxImpulse, fired from missileComponents[0] along angle. Update then keeps that
 * lead body pointed along its velocity. Once its nose dips below angleToPhaserActivation, a phase
 * button appears, and a tap detaches the next stage (index 2, then 1), mirrors the heading and
 * re-launches the lead body. Disappear plays an explosion and calls onEnd once its particles die.
 */
using DG.Tweening;
using Altator.MessageSystem;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;



namespace MixyCreeps
{
    public class HornRocketMovement : CreatureMovement
    {

        /// <summary>
        /// Update moves phase1 and phase2 into their transitions when the nose dips, and a tap
        /// moves transition1 to phase2 and transition2 to phase3.
        /// </summary>
        enum States { countDown, phase1, transition1, phase2, transition2, phase3, destroy };

        [Header("GameDesign")]
        [SerializeField] float angle = 30;
        /// <summary>
        /// Countdown length in seconds; charging ends once countTime + 1 reaches it, so with 4 the
        /// player charges for 3 seconds.
        /// </summary>
        [SerializeField] int totalCountDown = 4;
        /// <summary>
        /// Charge lost per second during the countdown, floored at 0.
        /// </summary>
        [SerializeField] float scalePenalty = 0.1f;
        /// <summary>
        /// IncrementSize moves the charge a tenth of the way toward maxScale + scaleBonus, e.g.
        /// with maxScale 1, from 0 it adds 0.125 and from 0.5 it adds 0.075.
        /// </summary>
        [SerializeField] float scaleBonus = 0.25f;
        [SerializeField] float maxImpulse = 300;
        [SerializeField] float minImpulse = 10;
        /// <summary>
        /// Compared with the velocity angle computed in Update; a heading below this value opens
        /// the next separation window.
        /// </summary>
        [SerializeField] float angleToPhaserActivation = -8f;
        [SerializeField] float timeToSetNormalSize = 0.05f;
        /// <summary>
        /// Fraction of the launch impulse given to the lead body at each stage separation.
        /// </summary>
        [SerializeField] float initialForcePercentage = 0.25f;

        [Header("Explosion")]
        [SerializeField] float explosionStrength = 5;

        /// <summary>
        /// When set, the launch ignores the charge and always uses maxImpulse.
        /// </summary>
        [SerializeField] bool hackMaxPower;

        [Header("Internal References")]
        [FormerlySerializedAs("explosionParticles")]
        [SerializeField] private ParticleSystem explosionParticlesPrefab = default;
        /// <summary>
        /// Replaced in Awake by GetComponentsInChildren, which also returns this object's own body;
        /// index 0 is treated as the lead body and 1 and 2 as the detachable stages, so at least
        /// three bodies are required.
        /// </summary>
        [SerializeField] Rigidbody2D[] missileComponents = default;

        [SerializeField] Transform cachedTransform = default;
        [SerializeField] Text countdownDisplay = default;
        [SerializeField] Button launchButton = default;
        [SerializeField] Image phaseButton = default;
        [SerializeField] Image imageBar = default;
        [SerializeField] Image barBG = default;

        /// <summary>
        /// Set once at launch and reused to size each stage-separation impulse.
        /// </summary>
        private float currentImpulse = 0;

        States state;
        float maxScale;
        float minScale;
        /// <summary>
        /// Holds the charge during the countdown, then is reused by SetNormalSize as the
        /// interpolated scale.
        /// </summary>
        float scale;
        float countTime;

        TouchTapping touchTapping;

        /// <summary>
        /// Ensures the launch coroutine starts only once, even though Update stays in countDown
        /// while the coroutine runs.
        /// </summary>
        bool launch;

        /// <summary>
        /// One and a half times the lead collider's height; explosions are placed at four times
        /// this value on y, at the lead body's x.
        /// </summary>
        float criticalPositionY;

        /// <summary>
        /// Last whole second shown; a change triggers the pop-in animation in DisplayCountdown.
        /// </summary>
        int lastTime;

        void Awake()
        {
            HasOwnDisappearanceEffect = true;
            touchTapping = GetComponent<TouchTapping>();
            state = States.countDown;            
            missileComponents = GetComponentsInChildren<Rigidbody2D>();
            // All three bodies stay kinematic until launch (lead) or separation (stages), so
            // physics cannot move them during the countdown.
            missileComponents[0].isKinematic = true;
            missileComponents[1].isKinematic = true;
            missileComponents[2].isKinematic = true;
            scale = 0;
            countTime = 0;
            cachedTransform.eulerAngles = new Vector3(0, 0, angle);
            // Both bounds come from the prefab's x scale, so the squash in Update scales with the
            // prefab size.
            maxScale = cachedTransform.localScale.x * 1;
            minScale = cachedTransform.localScale.x * 0.7f;
            scale = 0;
            phaseButton.enabled = false;
            phaseButton.transform.localScale = Vector3.zero;
            mainRb2d = GetComponent<Rigidbody2D>();
            criticalPositionY = (missileComponents[0].GetComponent<PolygonCollider2D>().bounds.max.y - missileComponents[0].GetComponent<PolygonCollider2D>().bounds.min.y) * 1.5f;
            launch = false;
        }

        void OnValidate()
        {
            cachedTransform.eulerAngles = new Vector3(0, 0, angle);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // touchTapping is assigned in Awake, which Unity runs before OnEnable.
            touchTapping.OnBegan += TouchTapping_OnBegan;
        }

        protected override void OnDisable()
        {
            touchTapping.OnBegan -= TouchTapping_OnBegan;
            base.OnDisable();
        }

        public void IncrementSize()
        {
            if (state == States.countDown)
                scale += Mathf.Clamp((maxScale + scaleBonus - scale) / 10, 0, 1);
        }

        private void TouchTapping_OnBegan(Vector2 obj)
        {
            switch (state)
            {
                case States.countDown: break;
                // Taps during the countdown and during the phases themselves are ignored; only a
                // transition window triggers a separation.
                case States.transition1: case States.transition2:
                    int index;
                    if (state == States.transition1)
                    {
                        // transition1 drops stage 2 first and transition2 drops stage 1, each time
                        // advancing to the next phase.
                        index = 2;
                        state = States.phase2;
                    }
                    else
                    {
                        index = 1;
                        state = States.phase3;
                    }

                    EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.ROCKET_PHASE);

                    // The stage is unparented and made dynamic so it falls away on its own,
                    // starting with the lead body's velocity plus a spin.
                    missileComponents[index].transform.SetParent(null);
                    missileComponents[index].isKinematic = false;
                    missileComponents[index].GetComponent<Rigidbody2D>().velocity = missileComponents[0].velocity;
                    missileComponents[index].GetComponent<Rigidbody2D>().AddTorque(300);

                    var t = Instantiate(explosionParticlesPrefab);
                    t.gameObject.SetActive(true);

                    (t.transform).SetPosition(new Vector2(missileComponents[0].transform.position.x, criticalPositionY * 4));

                    t.Play();

                    EventManager.Instance.PostNotification("SHOCK", this, explosionStrength * 0.5f);

                    // Punches the button, then shrinks it to zero once the punch completes.
                    phaseButton.transform.DOPunchScale(Vector3.one, .5f, 10, 1).OnComplete(HidePhaseButton);
                    HideElementsUI();

                    // Mirrors the heading about the horizontal, e.g. -10 becomes 10. The velocity
                    // is then cleared, and an impulse of currentImpulse × initialForcePercentage
                    // (155 × 0.25 ≈ 39) is applied along the new heading.
                    angle = angle * -1;
                    missileComponents[0].transform.eulerAngles = new Vector3(0, 0, angle);

                    missileComponents[0].velocity = Vector3.zero;
                    var force = currentImpulse * initialForcePercentage;
                    missileComponents[0].GetComponent<Rigidbody2D>().AddForce(MathExtension.Direction(angle, true) * force, ForceMode2D.Impulse);
                    break;
            }
        }

        void HidePhaseButton()
        {
            phaseButton.transform.DOScale(0, .25f);
        }

        void Update()
        {
            switch (state)
            {
                case States.countDown:
                    countTime += Time.deltaTime;
                    // With totalCountDown 4, charging continues while countTime is under 3; after
                    // that, the launch branch runs.
                    if (countTime + 1 < totalCountDown)
                    {
                        scale = Mathf.Max(0, scale - scalePenalty * Time.deltaTime);

                        imageBar.fillAmount = scale;

                        // x shrinks by scale × (maxScale − minScale) while y grows to 1 + scale,
                        // e.g. maxScale 1 and scale 0.5 give (0.85, 1.5).
                        float diff = maxScale - minScale;
                        float roundDiff = scale * diff;
                        cachedTransform.localScale = new Vector3(1 - roundDiff, 1 + scale, 1);
                    }
                    else
                    {
                        if (!launch)
                        {
                            launch = !launch;
                            // Passes the charge at this moment, which sets both the starting point
                            // of the un-squash and the launch power.
                            StartCoroutine(SetNormalSize(scale));
                        }
                    }
                    break;
                case States.phase1: case States.phase2:
                    // Keeps the lead body's rotation aligned with its velocity while in flight.
                    angle = MathExtension.Angle(missileComponents[0].velocity, true);
                    missileComponents[0].transform.eulerAngles = new Vector3(0, 0, angle);

                    // For example, with a threshold of -8, a velocity angle of -9 switches phase1
                    // to transition1 and shows the phase button.
                    if (angle < angleToPhaserActivation)
                    {
                        state = state == States.phase1 ? States.transition1 : States.transition2;
                        phaseButton.enabled = true;
                        phaseButton.transform.DOScale(1, .5f).SetEase(Ease.OutBack);
                    }
                    break;
                case States.transition1: case States.transition2:
                    // While waiting for the tap, the lead body keeps following its velocity.
                    angle = MathExtension.Angle(missileComponents[0].velocity, true);
                    missileComponents[0].transform.eulerAngles = new Vector3(0, 0, angle);
                    break;
                case States.phase3:
                    angle = MathExtension.Angle(missileComponents[0].velocity, true);
                    missileComponents[0].transform.eulerAngles = new Vector3(0, 0, angle);
                    break;
                case States.destroy: break;
            }

            DisplayCountdown();
        }

        void DisplayCountdown()
        {
            if (countdownDisplay.enabled)
            {
                // Truncates the remaining time, e.g. countTime 0.5 shows 3. Because countTime
                // keeps growing while SetNormalSize runs, it reaches 0 ("Go!") until
                // HideElementsUI turns the display off.
                int currentTime = (int)(totalCountDown - countTime);
                if (lastTime != currentTime)
                {
                    lastTime = currentTime;
                    countdownDisplay.transform.localScale = Vector3.zero;
                    countdownDisplay.transform.DOScale(1, .5f).SetEase(Ease.OutBack);
                }

                countdownDisplay.text = "" + currentTime;
                if (currentTime == 0)
                    countdownDisplay.text = "Go!";
            }
        }

        void HideElementsUI()
        {
            countdownDisplay.enabled = false;
            launchButton.enabled = false;
            launchButton.GetComponent<Image>().enabled = false;
            barBG.gameObject.SetActive(false);
            imageBar.gameObject.SetActive(false);
        }

        IEnumerator SetNormalSize(float currentScale)
        {
            // With timeToSetNormalSize 0.05, percent grows by 20 × deltaTime, so the restore
            // finishes in about 0.05 seconds.
            float step = 1 / timeToSetNormalSize;
            float percent = 0;
            while (percent < 1)
            {
                percent = Mathf.Min(1, percent + step * Time.deltaTime);
                scale = Mathf.Lerp(currentScale, 1, percent);
                // x moves toward 1 while y stays at 2 − x, undoing the squash symmetrically.
                cachedTransform.localScale = new Vector3(scale, 1 + (1 - scale), 1);
                yield return null;
            }
            // Snaps to exact unit scale, then releases the lead body to physics before the launch
            // force.
            cachedTransform.localScale = new Vector3(1, 1, 1);
            missileComponents[0].isKinematic = false;

            if (!hackMaxPower)
            {
                // Maps the charge linearly onto the impulse range, e.g. charge 0.5 with maxScale
                // 1, min 10 and max 300 gives 10 + 290 × 0.5 = 155.
                float powerFraction = currentScale / maxScale;
                float dif = maxImpulse - minImpulse;

                currentImpulse = minImpulse + (dif * powerFraction);
            }
            else
            {
                currentImpulse = maxImpulse;
            }

            missileComponents[0].AddForce(MathExtension.Direction(angle, true) * currentImpulse, ForceMode2D.Impulse);
            HideElementsUI();
            // Entering phase1 ends the countdown branch in Update and starts heading tracking.
            state = States.phase1;

            EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.ROCKET_LAUNCH);

            yield return null;
        }

        /// <summary>
        /// Replaces the default disappearance (HasOwnDisappearanceEffect is set in Awake) with the
        /// same explosion and shock used at stage separation.
        /// </summary>
        protected override void Disappear(Action onEnd)
        {
            var particles = Instantiate(explosionParticlesPrefab);
            particles.gameObject.SetActive(true);
            particles.transform.SetPosition(new Vector2(missileComponents[0].transform.position.x, criticalPositionY * 4));
            particles.Play();
            EventManager.Instance.PostNotification("SHOCK", this, explosionStrength * .5f);
            // The wait runs on creatureController, so it depends on that component rather than
            // this one staying active.
            creatureController.StartCoroutine(CheckEndOfExplosion(particles, onEnd));

        }

        /// <summary>
        /// Polls each frame until the particle system is no longer alive, then reports completion
        /// through onEnd.
        /// </summary>
        IEnumerator CheckEndOfExplosion(ParticleSystem particleSystem, Action onEnd)
        {
            while (particleSystem.IsAlive())
            {
                yield return null;
            }
            onEnd();
        }
    }
}
