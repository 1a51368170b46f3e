/*
 * Runs a horizontal carousel of creature cards. Once ON_LOAD_COMPLETE has arrived, enabling
 * rebuilds one card per creature with unlocked creatures first and jumps to the saved selection.
 * Touch events from the shared meta gesture start and end drags, while Update moves contentOffsetX
 * with the finger, coasts it with damping, clamps it, and lays out and scales the cards each
 * frame. When a drag or coast ends a coroutine snaps to the nearest card and ActivateSelection
 * swaps the description and play button; tapping the selected unlocked card saves it and posts
 * GOTO.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using TouchScript.Gestures;
using TouchScript;
using System;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class ChildSelectionManager : MonoBehaviour, IScrolledPanel
    {
        /// <summary>
        /// Maps a card's distance from centre, 0 at centre and 1 at the edge of the range, to a
        /// blend between minScale and maxScale.
        /// </summary>
        [SerializeField]
        private AnimationCurve scalingCurve;
        [Header("CardScaling")]
        [SerializeField]
        private float minScale = .5f;
        [SerializeField]
        private float maxScale = 1.25f;
        /// <summary>
        /// Fraction of half the screen width at which a card reaches the far end of scalingCurve;
        /// e.g. 0.5 on a 1080-wide screen gives 270 units.
        /// </summary>
        [SerializeField]
        private float maxDistancePercent = .5f;
        [SerializeField]
        private float duration = 0.25f;
        /// <summary>
        /// Release speed below which a touch can count as a tap and coasting gives way to snapping.
        /// </summary>
        [SerializeField]
        private float thresholdSpeed = 10f;
        [SerializeField]
        private float damping = 20000f;
        [Header("Scrolling")]
        [SerializeField]
        private Transform content;
        [Header("Tap Select")]
        [SerializeField]
        private float tapDistanceThreshold = 1;
        /// <summary>
        /// False from touch start until a snap begins, so Update starts only one snap after
        /// coasting ends.
        /// </summary>
        private bool stopped = true;

        [Header("Internal References")]
        [SerializeField]
        private AnimationCurve snappingCurve;
        /// <summary>
        /// Card i sits at contentOffsetX + i * cardDistance, so an offset of -i * cardDistance
        /// centres it.
        /// </summary>
        [SerializeField]
        private float cardDistance = 650f;
        [SerializeField]
        private Button playButton;
        [SerializeField]
        private Text starsCounter;

        private CreatureDescription currentCreatureDescription;
        [SerializeField]
        private TotalCoinDisplay totalCoinDisplay;

        private List<CreatureCard> cards = new List<CreatureCard>();
        [SerializeField]
        private UnlockedCreatureDescription unlockedCreatureDescription;
        [SerializeField]
        private LockedCreatureDescription lockedCreatureDescription;
        private PlayButton playButtonComponent;
		private CreatureData selectedCreature;

        private float totalScrollDistance;
        private float startTouchX;
        /// <summary>
        /// Scroll position: 0 centres the first card and -totalScrollDistance the last.
        /// </summary>
        private float contentOffsetX;
        private float startScrollX;
        private float lastPositionX;
        private float scrollingSpeed;
        private TouchPoint touchPoint;
        private int idx = 0;

        private bool resourceLoaded = false;

        public delegate void NextEventHandler();
        public delegate void SelectedEventHandler(CreatureCard creatureCard);
        public event SelectedEventHandler OnCardSelected;
        public event NextEventHandler OnNextCard;

        private void FireOnCardSelected(CreatureCard creatureCard)
        {
            if (OnCardSelected != null)
                OnCardSelected(creatureCard);
        }

        private void FireOnNextCard()
        {
            if (OnNextCard != null)
                OnNextCard();
        }

        private void Awake()
        {
            playButtonComponent = playButton.GetComponent<PlayButton>();
            
            // Starts inactive; the load listener is removed only in OnDestroy, so it stays
            // registered while the object is disabled.
            gameObject.SetActive(false);
            EventManager.Instance.AddListener("ON_LOAD_COMPLETE", this, OnLoadComplete);
        }

        private void OnDestroy()
        {
            EventManager.Instance.RemoveListener("ON_LOAD_COMPLETE", this);
        }
        void OnEnable()
        {
            
            GestureSingleton.Instance.MetaGesture.TouchBegan += MetaGesture_TouchBegan;
            GestureSingleton.Instance.MetaGesture.TouchEnded += MetaGesture_TouchEndedOrCancelled;
            GestureSingleton.Instance.MetaGesture.TouchCancelled += MetaGesture_TouchEndedOrCancelled;
            totalCoinDisplay.SynchronizeImmediate();

            // Init needs loaded creature data, so an enable before ON_LOAD_COMPLETE leaves the
            // work to OnLoadComplete.
            if(resourceLoaded == true)
            {
                Init();
            }
        }

        void OnDisable()
        {
            if (GestureSingleton.Instance == null)
                return;
            
            GestureSingleton.Instance.MetaGesture.TouchBegan -= MetaGesture_TouchBegan;
            GestureSingleton.Instance.MetaGesture.TouchEnded -= MetaGesture_TouchEndedOrCancelled;
            GestureSingleton.Instance.MetaGesture.TouchCancelled -= MetaGesture_TouchEndedOrCancelled;
        }

        void OnLoadComplete(object Sender, params object[] Params)
        {
            resourceLoaded = true;

            if(gameObject.activeSelf == true)
            {
                Init();
            }
        }

        void Init()
        {
            // Drops any touch in progress so an old drag does not move the rebuilt list.
            touchPoint = null;

            DestroyCards();
            SpawnCards();

            // Get the index of the player's selected creature and focus
            selectedCreature = DataCenter.LocalData.SelectedChild;
            int selectedIndex = selectedCreature != null ? GetCreatureindex() : 0;
            SetInitialScrollPosition(selectedIndex);

            SetTotalStarsText();
            idx = selectedIndex;
        }

		private void SpawnCards()
		{
            List<CreatureData> cardList = new List<CreatureData>(CreatureDatabase.ForeachCreatureData());
            CreatureData[] unlockedCreatures = new List<CreatureData>(DataCenter.LocalData.ForeachUnlockedChild()).ToArray();

            // Reorder cards to place unlocked creatures in front of locked creatures
            cardList.Sort((a, b) =>
            {
                // Unlocked creatures keep their unlocked-list order; locked ones get int.MaxValue
                // so they compare equal to each other and sort after every unlocked one.
                int aID = Array.IndexOf(unlockedCreatures, a);
                int bID = Array.IndexOf(unlockedCreatures, b);

                aID =  aID == -1 ? int.MaxValue : aID;
                bID = bID == -1 ? int.MaxValue : bID;

                return aID - bID;
            });

            foreach (var creatureData in cardList)
			{
				CreatureCard newCard = Instantiate(CreatureSettings.Instance.CreatureCard);
				newCard.gameObject.name = creatureData.Id + "Card";
				newCard.CreatureData = creatureData;
				newCard.transform.SetParent(content, false);
				cards.Add(newCard);
                // Cards stay inactive until UpdateCards positions and activates them on the next
                // loaded Update.
                newCard.gameObject.SetActive(false);
			}
		}

        private void DestroyCards()
        {
			content.DestroyAllChildren();
			cards.Clear();
		}

		void MetaGesture_TouchBegan(object sender, MetaGestureEventArgs e)
		{
			// Only the first finger is tracked until it ends. Stopping coroutines halts a snap in
			// progress so the drag takes over from the current offset.
			if (touchPoint == null)
			{
				StopAllCoroutines();
				touchPoint = e.Touch;
				startTouchX = e.Touch.Position.x;
				startScrollX = contentOffsetX;
				lastPositionX = contentOffsetX;
				stopped = false;
			}
		}

        void MetaGesture_TouchEndedOrCancelled(object sender, MetaGestureEventArgs e)
        {
            if (touchPoint == e.Touch)
            {
                // Speed comes from the last frame's movement, e.g. 30 units in a 0.016 s frame
                // gives 1875 per second; Update coasts on it after release.
                scrollingSpeed = (contentOffsetX - lastPositionX) / Time.deltaTime;

                int? clickedCardIndex = GetClickedCardIndex(e.Touch);

                // A tap needs both a slow release and little finger travel; anything else is left
                // to coast and snap in Update.
                if (Mathf.Abs(scrollingSpeed) < thresholdSpeed && Mathf.Abs(startTouchX - e.Touch.Position.x) < tapDistanceThreshold * TouchManager.Instance.DPI)
                {
                    if (clickedCardIndex != null)
                    {
                        scrollingSpeed = 0;

                        // Tapping the already-selected unlocked card confirms it and starts a run;
                        // tapping any other card scrolls to it.
                        if (cards[clickedCardIndex.Value].CreatureData == selectedCreature && cards[clickedCardIndex.Value].IsUnlocked)
                        {
                            DataCenter.LocalData.SelectedChild = cards[clickedCardIndex.Value].CreatureData;
                            EventManager.Instance.PostNotification("GOTO", this, SceneGroup.run);
                        }
                        else
                        {
                            GoToClickedCard(clickedCardIndex.Value);
                        }
                    }
                }

                touchPoint = null;
            }
        }

        void SetInitialScrollPosition(int cardIndex)
        {
            contentOffsetX = GetTargetPosition(cardIndex);
            ActivateSelection(cardIndex);
        }

        void UpdateCards()
        {
            for (int i = 0; i < cards.Count; i++)
            {
                Vector3 cardPosition = cards[i].transform.localPosition;
                cardPosition.x = contentOffsetX + (i * cardDistance);
                

                // The card's distance from centre relative to the scaling range, clamped to 0..1;
                // e.g. x = 135 with a 270 range gives 0.5.
                float percent = Mathf.Clamp01(Mathf.Abs(cardPosition.x / (maxDistancePercent * Screen.width / 2)));
                 cards[i].transform.localPosition = cardPosition;
                cards[i].transform.localScale = Vector2.Lerp(
                    Vector2.one * minScale,
                    Vector2.one * maxScale,
                    scalingCurve.Evaluate(percent));
                cards[i].gameObject.SetActive(true);
            }
        }

        void ActivateSelection(int index)
        {
            // Hide current creature description
            if(currentCreatureDescription != null)
            {
                currentCreatureDescription.Hide();
                currentCreatureDescription = null;
            }

            selectedCreature = cards[index].CreatureData;
            ShowCharacterName(cards[index].IsUnlocked);

            if (cards[index].IsUnlocked)
            {
                playButton.gameObject.SetActive(true);
                // Only unlocked creatures are saved as the selected child; a locked one shows its
                // description without a play button.
                DataCenter.LocalData.SelectedChild = selectedCreature;
            }
            else
            {
                playButton.gameObject.SetActive(false);
            }
        }

        void ShowCharacterName(bool unlocked)
        {
            if (unlocked == true)
            {
                lockedCreatureDescription.gameObject.SetActive(false);
                unlockedCreatureDescription.gameObject.SetActive(true);

                currentCreatureDescription = unlockedCreatureDescription;
            }
            else
            {
                unlockedCreatureDescription.gameObject.SetActive(false);
                lockedCreatureDescription.gameObject.SetActive(true);

                currentCreatureDescription = lockedCreatureDescription;
            }

            // Runs after the switch so the description just activated shows selectedCreature,
            // which the caller sets first.
            currentCreatureDescription.ShowCreature(selectedCreature);
        }

        int? GetClickedCardIndex(TouchPoint touch)
        {
            // Casts a 2D ray from the touch point into the screen on the child-selection layer;
            // null when nothing is hit or the collider has no CreatureCard parent.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.Position), Vector3.forward, float.PositiveInfinity, Layers.CHILD_SELECTION.Mask);
            if (hit)
            {
                var card = hit.collider.GetComponentInParent<CreatureCard>();

                if(card != null)
                    return cards.IndexOf(card);
            }

            return null;
        }

        float GetTargetPosition(int indexCard = 0)
        {
            return -(cardDistance * indexCard);
        }

        int GetCreatureindex()
        {
            // Search by reference; returns 0 when selectedCreature has no card, the same as the
            // first card.
            for(int i = 0; i < cards.Count; i++)
            {
                if (cards[i].CreatureData == selectedCreature)
                {   
                    return i;
                }
            }

            return 0;
        }

        int ScrollPositionToCardIndex()
        {
            // Adding half a card spacing before scaling rounds to the nearest card. E.g. 5
            // creatures at 650 apart give totalScrollDistance 2600; offset -1000 gives 1325, and 4
            // * 1325 / 2600 = 2.04 truncates to card 2. Relies on totalScrollDistance as set in
            // Update.
            int numberOfCards = (CreatureDatabase.CreatureCount - 1);
            float startOffset = Mathf.Round(-contentOffsetX + (cardDistance / 2f));
            float currentScroll = startOffset;
            int step = (int)((numberOfCards * currentScroll) / totalScrollDistance);
            return Mathf.Clamp(step, 0, numberOfCards);
        }

        
        void GoToClickedCard(int cardIndex)
        {
            // Marked stopped so Update does not start its own snap over this one.
            stopped = true;

            StartCoroutine(GoToCardCoroutine(cardIndex));
            ActivateSelection(cardIndex);
        }

        IEnumerator GoToCardCoroutine(int? cardIndex = null)
        {
            float startX = contentOffsetX;
            float endX = startX;

            if (cardIndex == null)
            {
                endX = GetTargetPosition(ScrollPositionToCardIndex());
            }
            else
            {
                endX = GetTargetPosition(cardIndex.Value);
            }

            // Progress advances by deltaTime / duration each frame, so with duration 0.25 the move
            // takes about 0.25 s at any frame rate, shaped by snappingCurve.
            float step = 1 / duration;
            float percent = 0;

            while (percent < 1)
            {
                percent = Math.Min(1, percent + (step * Time.deltaTime));
                contentOffsetX = Mathf.Lerp(startX, endX, snappingCurve.Evaluate(percent));
                yield return null;
            }

            // Fires only if the card now centred is unlocked, passing the card for
            // selectedCreature that ActivateSelection set when the snap started.
            if (cards[ScrollPositionToCardIndex()].IsUnlocked)
            {
                FireOnCardSelected(cards[GetCreatureindex()]);
            }

            idx = GetCreatureindex();
        }


        void Update()
        {
            // Prevent update if resource is not fully loaded yet
            if (resourceLoaded == true)
            {
                // Recomputed each frame from the creature count, e.g. 5 creatures 650 apart give
                // 2600.
                totalScrollDistance = cardDistance * (CreatureDatabase.CreatureCount - 1);

                // Fires OnNextCard whenever the nearest card changes, whether by drag, coast or
                // snap.
                if (ScrollPositionToCardIndex() != idx)
                {
                    FireOnNextCard();
                }

                idx = ScrollPositionToCardIndex();

                // Stop updating if player started new run
                if (playButtonComponent.PlayPressed == true)
                    return;

                if (touchPoint != null)
                {
                    lastPositionX = contentOffsetX;
                    // While held, the content follows the finger one-to-one from where it was at
                    // touch start; lastPositionX keeps the previous frame for the release speed.
                    contentOffsetX = startScrollX + (touchPoint.Position.x - startTouchX);
                }
                else
                {
                    //Freespin theory - it is sliding still
                    if (Math.Abs(scrollingSpeed) > Math.Abs(thresholdSpeed))
                    {
                        // Speed drops by damping * deltaTime each frame but not past zero; e.g.
                        // 3000 with damping 20000 over 0.016 s loses 320, leaving 2680.
                        float scrollingAmount = Mathf.Min(Mathf.Abs(scrollingSpeed), damping * Time.deltaTime);
                        scrollingSpeed = scrollingSpeed - (Math.Sign(scrollingSpeed) * scrollingAmount);

                        contentOffsetX = contentOffsetX + (scrollingSpeed * Time.deltaTime);
                    }

                    //Freespin complete - it slides back to the closest card
                    else if (stopped == false)
                    {
                        stopped = true;
                        touchPoint = null;

                        StartCoroutine(GoToCardCoroutine());
                        ActivateSelection(ScrollPositionToCardIndex());
                    }
                }

                float limitedPosition = contentOffsetX;
                // Hitting either end kills any coasting speed and pins the offset inside
                // -totalScrollDistance..0.
                if (limitedPosition <= -totalScrollDistance || limitedPosition >= 0)
                {
                    scrollingSpeed = 0;
                    limitedPosition = Mathf.Clamp(limitedPosition, -totalScrollDistance, 0);
                    contentOffsetX = limitedPosition;
                }

                UpdateCards();
            }
        }

        private void SetTotalStarsText()
        {
            // Shows collected stars over the maximum, e.g. 12/45.
            string stars = string.Empty;

            stars += DataCenter.LocalData.GetTotalStars();
            stars += "/";
            stars += CreatureDatabase.GetMaxStars();

            starsCounter.text = stars;
        }

        public void OnArrived()
        {

        }

        public void OnLeave()
        {

        }
    }
}
