/*
 * Swallows the cards in the machine's input slots and then fuses them into a newly revealed
 * creature. On "START_MIX_SEQUENCE", SwallowEssence runs for every active InputSlot child.
 * SwallowEssence records the card in the shared essences list, and on the second card it prepares
 * the result sprite and name. Each swallow ends by scrolling to the machine and calling StartMix.
 * StartMix runs only while two essences are stored, then clears the list, so only one of the calls
 * plays the fusion. The fusion ends by posting "END_MIX_SEQUENCE" and scrolling back to child
 * selection.
 */
using DG.Tweening;
using Altator.MessageSystem;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class MixingAnimation : MonoBehaviour
    {
        /// <summary>
        /// Pairs a card transform with its scale at the time it was recorded, so StartMix can undo
        /// the shrink from the swallow tween.
        /// </summary>
        private struct EssencesState
        {
            public RectTransform transform;
            public Vector3 initialScale;

            public void ResetScale()
            {
                transform.localScale = initialScale;
            }
        }

        [SerializeField] private RectTransform inMachineLeftStart;
        [SerializeField] private RectTransform inMachineRightStart;
        [SerializeField] private RectTransform pipeBottomLeft;
        [SerializeField] private RectTransform pipeBottomRight;
        [SerializeField] private Image mixImage;
        [SerializeField] private Image fadeImage;
        [SerializeField] private Text unlockText;
        [SerializeField] private Text minionNameText;
        [SerializeField] private Image flashImage;
        [SerializeField] private ParticleSystem starPs;
        [SerializeField] private ParticleSystem flashPs;
        [SerializeField] private GameObject machineObject;

        [Header("Sounds Keys")]
        [SerializeField] private string collisionFX;
        [SerializeField] private string prepareFusion;

        [Header("Swallow Object Effect")]
        [SerializeField] private float minScale = 0.3f;
        [SerializeField] private float maxScale = 1.2f;
        [SerializeField] private float upDisplacement = 50f;
        [SerializeField] private float downDisplacement = 300f;

        [Header("Pipe Deformation Effect")]
        [SerializeField] private float pipeDeformationDuration = 2.05f;
        [SerializeField] private Ease pipeDeformationEase = Ease.InQuad;
        [SerializeField] private float pipeDeformationStartY = -4f;
        [SerializeField] private float pipeDeformationEndY = 2f;
        [SerializeField] private float headPunchAmount = 0.25f;

        /// <summary>
        /// Null until the first Accumulate and set back to null by StartMix. Holding exactly two
        /// entries is what lets StartMix proceed.
        /// </summary>
        private List<EssencesState> essences;

        /// <summary>
        /// Copies taken when the second essence arrives; left is the one with the smaller
        /// world-space x.
        /// </summary>
        private EssencesState left;
        private EssencesState right;

        private PanelScroller panelScroller;

        /// <summary>
        /// Restored at each mix, because the previous mix moved the image down. Stored as a
        /// Vector2, so z comes back as 0.
        /// </summary>
        private Vector2 mixImageInitialPosition;

        void Awake()
        {
            panelScroller = GetComponent<PanelScroller>();

            mixImageInitialPosition = mixImage.transform.localPosition;
            // Hidden until the fusion flash turns it on.
            mixImage.gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            // Registered only while enabled; OnDisable removes it, so a disabled object ignores
            // mix requests.
            EventManager.Instance.AddListener("START_MIX_SEQUENCE", this, DoMixAnimation);
        }

        private void OnDisable()
        {
            EventManager.Instance.RemoveListener("START_MIX_SEQUENCE", this);
        }

        void DoMixAnimation(object Sender, object[] Params)
        {
            // Without includeInactive, cards in slots on inactive objects are not swallowed.
            var slots = GetComponentsInChildren<InputSlot>();

            foreach (InputSlot slot in slots)
            {
                SwallowEssence(slot);
            }
        }

        void DestroyCard(InputSlot slot)
        {
            // Unity destroys the object at the end of the frame, so the slot is cleared while the
            // card still exists.
            Destroy(slot.Card.gameObject);
            slot.Clear();
        }

        void SwallowEssence(InputSlot slot)
        {
            RectTransform cardTransform = (RectTransform)slot.Card.transform;

            // Calculando valores para a adicao do creatureData na lista de mixagem
            Accumulate(cardTransform);

            // Calculando parametros para a animacao
            RectTransform board = (RectTransform)slot.transform;
            Material pipeDistortion = slot.PipeBody.material;

            // Only y is reset to the start value; the x offset is kept for the whole tween.
            Vector2 startOffset = pipeDistortion.GetTextureOffset("_Distortion");
            startOffset.y = pipeDeformationStartY;
            pipeDistortion.SetTextureOffset("_Distortion", startOffset);

            // Scale is captured once, so both targets are relative to the original: a card at
            // scale 1 goes to 1.2 and then to 0.3.
            Vector3 cardLocalScale = cardTransform.transform.localScale;
            float upDuration = 0.5f;
            float downDuration = 0.5f;

            var sequence = DOTween.Sequence();
            // Timeline: 0 to 0.5s the card rises 50 units and grows. 0.5 to 1.0s it falls 300
            // units and shrinks, and the slot gets a horizontal punch after 0.3s. The scroll
            // callback then fires, and the 2.05s pipe distortion runs at the same time.
            sequence
                .Append(cardTransform.DOMoveY(upDisplacement, upDuration).SetEase(Ease.OutQuad).SetRelative())
                .Join(cardTransform.DOScale(cardLocalScale * maxScale, upDuration).SetEase(Ease.OutQuad))
                .Append(cardTransform.DOMoveY(-downDisplacement, downDuration).SetEase(Ease.InQuad).SetRelative())
                .Join(cardTransform.DOScale(cardLocalScale * minScale, downDuration).SetEase(Ease.InQuad))
                .Join(board.transform.DOPunchScale(new Vector3(1, 0, 0) * headPunchAmount, 0.5f, 1, 0).SetDelay(0.3f))
                .AppendCallback(() => panelScroller.MixScrollToMachine(() =>
                {
                    StartMix(() =>
                    {
                        panelScroller.MixScrollToChildSelection(null);
                    });
                }))
                .Append(
                    DOTween.To(y =>
                    {
                        // The captured startOffset is mutated in place, so each step writes the
                        // new y with the original x.
                        startOffset.y = y;
                        pipeDistortion.SetTextureOffset("_Distortion", startOffset);
                    }, pipeDeformationStartY, pipeDeformationEndY, pipeDeformationDuration).SetEase(pipeDeformationEase)
                ).Play();
        }

        void Accumulate(RectTransform essenceTransform)
        {
            if (essences == null)
            {
                essences = new List<EssencesState>();
            }

            essences.Add(new EssencesState { transform = essenceTransform, initialScale = essenceTransform.localScale });

            if (essences.Count == 2)
            {
                unlockText.enabled = false;
                minionNameText.enabled = false;

                // Orders by world x center. With centers at 300 and -200 the comparison yields
                // sign(500) = 1, so -200 ends up first and becomes left.
                essences.Sort((a, b) => (int)Mathf.Sign(a.transform.GetWorldSpaceRect().center.x - b.transform.GetWorldSpaceRect().center.x));

                left = essences[0];
                right = essences[1];

                // Looks up the child creature from the two parents' data, passed in left, right
                // order.
                CreatureData minion = CreatureDatabase.FindChild(left.transform.GetComponent<ParentCard>().EssenceOwned.ParentData, right.transform.GetComponent<ParentCard>().EssenceOwned.ParentData);

                // Builds "name, title" from two localization keys derived from the child's Id.
                minionNameText.text = I2.Loc.ScriptLocalization.Get("Characters/" + minion.Id + "_name")
                    + ", " + I2.Loc.ScriptLocalization.Get("Characters/" + minion.Id + "_title");
                mixImage.sprite = minion.Thumbnail.Asset;
            }
        }

        public void StartMix(TweenCallback callback)
        {
            // Returns with no animation and no callback when fewer than two essences are stored,
            // including after a previous call cleared the list.
            if (essences == null || essences.Count < 2)
            {
                return;
            }

            foreach (var essence in essences)
            {
                essence.transform.SetParent(transform);
                // Undoes the shrink from SwallowEssence so the cards reappear at their recorded
                // size.
                essence.ResetScale();
            }

            unlockText.enabled = true;
            minionNameText.enabled = true;

            // Clearing here makes the later StartMix call from the other slot return early; left
            // and right still hold the pair.
            essences = null;

            left.transform.SetParent(inMachineLeftStart);
            right.transform.SetParent(inMachineRightStart);

            mixImage.transform.localPosition = mixImageInitialPosition;
            mixImage.transform.localScale = Vector3.zero;
            unlockText.transform.localScale = Vector3.zero;
            minionNameText.transform.localScale = Vector3.zero;

            var sequence = DOTween.Sequence();
            // Rise tweens use overshoot 2, and the converge tweens built after the switch to 3
            // bounce harder.
            DOTween.defaultEaseOvershootOrAmplitude = 2;
            // From 0s the cards rise to the result image's height over 1.5s. The pipe bottoms
            // punch, the overlay darkens over 1s, and the prepare sound is placed at time 0.
            sequence.Append(
                    left.transform.DOMoveY(mixImage.transform.position.y, 1.5f).SetEase(Ease.OutBack)
                ).Join(
                    pipeBottomLeft.DOPunchScale(new Vector3(1, 0, 0) * headPunchAmount, 0.5f, 1, 0)
                ).Join(
                    pipeBottomRight.DOPunchScale(new Vector3(1, 0, 0) * headPunchAmount, 0.5f, 1, 0)
                ).PrependCallback(() =>
                {
                    SoundManager.Instance.PlayClip(prepareFusion);
                }).Join(
                    right.transform.DOMoveY(mixImage.transform.position.y, 1.5f).SetEase(Ease.OutBack)
                ).Join(
                    DOTween.To(x => fadeImage.color = Color.Lerp(Color.black * 0, Color.black * 0.5f, x), 0, 1, 1)
                );

            DOTween.defaultEaseOvershootOrAmplitude = 3;
            // Inserted at 0.2s, the cards slide to the result image's x and shrink to zero,
            // finishing at 1.7s. The callbacks that follow all fire at that moment.
            sequence.Insert(
                    0.2f,
                    left.transform.DOMoveX(mixImage.transform.position.x, 1.5f).SetEase(Ease.InBack)
                ).Insert(
                    0.2f,
                    left.transform.DOScale(0, 1.5f).SetEase(Ease.InBack)
                ).Insert(
                    0.2f,
                    right.transform.DOMoveX(mixImage.transform.position.x, 1.5f).SetEase(Ease.InBack)
                ).Insert(
                    0.2f,
                    right.transform.DOScale(0, 1.5f).SetEase(Ease.InBack)
                ).AppendCallback(() =>
                {
                    Destroy(left.transform.gameObject);
                }).AppendCallback(() =>
                {
                    Destroy(right.transform.gameObject);
                }).AppendCallback(() =>
                {
                    starPs.Emit(20);
                }).AppendCallback(() =>
                {
                    flashPs.Emit(50);
                }).AppendCallback(() =>
                {
                    // Vibrates only when the player's vibration setting is on.
                    if(DataCenter.SettingsData.Vibration)
                        Handheld.Vibrate();
                }).AppendCallback(() =>
                {
                    mixImage.gameObject.SetActive(true);
                }).AppendCallback(() =>
                {
                    SoundManager.Instance.PlayClip(collisionFX);
                }).Join(
                    machineObject.transform.DOShakePosition(0.5f, 100, 100, 90)
                ).Join(
                    DOTween.To(x => flashImage.color = Color.Lerp(Color.white * 0, Color.white, x), 0, 1, 1.5f)
                ).Join(
                    DOTween.To(x => fadeImage.color = Color.Lerp(Color.black * 0.5f, Color.black * 0, x), 0, 1, 1.5f)
                ).Append(
                    DOTween.To(x => flashImage.color = Color.Lerp(Color.white, Color.white * 0, x), 0, 1, 2.5f).SetDelay(0.5f)
                ).Join(
                    mixImage.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack)
                ).Join(
                    unlockText.transform.DOScale(1, 1.5f).SetEase(Ease.OutExpo)
                ).Join(
                    minionNameText.transform.DOScale(1, 1.0f).SetEase(Ease.OutExpo)
                ).Join(
                    DOTween.To(x => mixImage.color = Color.Lerp(Color.black, Color.white, x), 0, 1, 0.5f)
                );

            DOTween.defaultEaseOvershootOrAmplitude = 2;
            // Exit: the texts shrink while the image drops to world y = -10 and shrinks to a
            // quarter. Only after that does EndMixSequence run.
            sequence.Append(
                    minionNameText.transform.DOScale(0, 0.5f).SetEase(Ease.OutExpo)
                ).Join(
                    unlockText.transform.DOScale(0, 0.5f).SetEase(Ease.OutExpo)
                ).Join(
                    mixImage.transform.DOMoveY(-10f, 0.6f).SetEase(Ease.InBack)
                ).Join(
                    mixImage.transform.DOScale(0.25f, 0.5f).SetEase(Ease.InBack)
                ).AppendCallback(() =>
                {
                    EndMixSequence(mixImage);
                })
                ;

            // The caller's callback is appended after EndMixSequence, so it runs once the end
            // notification has been posted.
            if (callback != null)
            {
                sequence.AppendCallback(callback);
            }
        }

        /// <summary>
        /// Hides the result image and posts "END_MIX_SEQUENCE" with the currently selected child as
        /// the only parameter.
        /// </summary>
        void EndMixSequence(Image mixImage)
        {
            mixImage.gameObject.SetActive(false);

            EventManager.Instance.PostNotification("END_MIX_SEQUENCE", this, new object[] { DataCenter.LocalData.SelectedChild });
        }
    }
}
