/*
 * Drives the in-run HUD. The coin and key counters read RunData through getter delegates and are
 * adjusted step by step by the PICK_COIN, PICK_KEY and USE_KEY events. The coin counter's OnDone
 * is re-posted as ON_COIN_COUNTER_DONE, and LEVEL_END destroys the pause button. Every LateUpdate
 * syncs the progress bar and door markers with RunData, and swaps a door icon to the star sprite
 * when the star count rises.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class GameHUD : MonoBehaviour
    {
        [SerializeField] private ValueCounter coinDisplay;
        [SerializeField] private ValueCounter keyDisplay;
        [SerializeField] private Slider progressBar;
        [SerializeField] private Image[] doors;

        [SerializeField] private Sprite star;
        [SerializeField] private Button pauseButton;

        /// <summary>
        /// Stars already shown; compared with RunData.Stars to detect a newly opened door.
        /// </summary>
        private int lastStarCount;

        private void Awake()
        {
            // Getters are set in Awake, before OnEnable wires the events that call Add on these
            // counters.
            coinDisplay.SetWatchedValueGetter(() =>
            {
                return RunData.Coins;
            });

            keyDisplay.SetWatchedValueGetter(() =>
            {
                return RunData.Keys;
            });
        }

        private void CoinDisplay_OnDone()
        {
            EventManager.Instance.PostNotification(EventNames.ON_COIN_COUNTER_DONE, this);
        }

        private void OnEnable()
        {
            EventManager.Instance.AddListener(EventNames.LEVEL_END, this, DestroyPauseButton);
            EventManager.Instance.AddListener(EventNames.PICK_COIN, this, PickCoin);
            EventManager.Instance.AddListener(EventNames.PICK_KEY, this, PickKey);
            EventManager.Instance.AddListener(EventNames.USE_KEY, this, UseKey);
            // Paired with the -= in OnDisable, so re-enabling the HUD does not double-subscribe.
            coinDisplay.OnDone += CoinDisplay_OnDone;
        }
        private void OnDisable()
        {
            EventManager.Instance.RemoveListener(EventNames.LEVEL_END, this);
            EventManager.Instance.RemoveListener(EventNames.PICK_COIN, this);
            EventManager.Instance.RemoveListener(EventNames.PICK_KEY, this);
            EventManager.Instance.RemoveListener(EventNames.USE_KEY, this);
            coinDisplay.OnDone -= CoinDisplay_OnDone;
        }

        private void PickKey(object Sender, object[] Params)
        {
            // Params[0] must be a boxed int; the amount is added to the counter rather than read
            // from RunData here.
            keyDisplay.Add((int)Params[0]);
        }

        private void UseKey(object Sender, object[] Params)
        {
            // Each USE_KEY removes exactly one key; the event's parameters are ignored.
            keyDisplay.Add(-1);
        }

        private void PickCoin(object Sender, object[] Params)
        {
            coinDisplay.Add((int)Params[0]);

        }

        void DestroyPauseButton(object Sender, object[] Params)
        {
            Destroy(pauseButton.gameObject);
        }

        private void OpenDoorFeedback(int index)
        {
            doors[index].sprite = star;
            // Punch with vibrato 0 and elasticity 1 gives a single bounce over 0.5 s.
            doors[index].transform.DOPunchScale(Vector3.one * 5, 0.5f, 0, 1);
        }

        private void LateUpdate()
        {
            // Skips all layout while EndPosition is 0 or less, which also keeps the divisions
            // below from running on a zero end.
            if (RunData.EndPosition > 0)
            {
                progressBar.minValue = 0;
                progressBar.maxValue = RunData.EndPosition;
                progressBar.value = RunData.Distance;
                for (int i = 0; i < doors.Length; i++)
                {
                    // Doors beyond the length of RunData.DoorPositions keep whatever anchors they
                    // already had.
                    if (RunData.DoorPositions.Length > i)
                    {
                        RectTransform rt = (RectTransform)doors[i].transform;
                        Vector2 anchor = rt.anchorMin;
                        // Min and max anchors get the same x, so each marker is pinned at the
                        // door's fraction of the track length.
                        anchor.x = RunData.DoorPositions[i] / RunData.EndPosition;
                        rt.anchorMin = anchor;
                        rt.anchorMax = anchor;
                    }
                }

                // Animates only the door at index lastStarCount, then jumps to the current count:
                // going from 0 to 2 stars in one frame animates door 0 only.
                if (RunData.Stars > lastStarCount)
                {
                    OpenDoorFeedback(lastStarCount);
                    lastStarCount = RunData.Stars;
                }
            }
        }
    }
}
