/*
 * Moves a vertical strip of stacked panels between three waypoints (mix, machine, child
 * selection), either instantly or through an eased coroutine. It keeps the two navigation buttons
 * and the two panel managers in step with where the strip is. PreScrollTo activates the
 * destination panel and locks buttons before moving; PostScrollTo deactivates the other panel,
 * calls its OnArrived and unlocks the matching button. One scroll coroutine at a time is tracked
 * in currentScroll, and while none is running Update pins the strip to the current waypoint. Back,
 * mix-start and mix-end events adjust navigation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using Altator.MessageSystem;
using DG.Tweening.Core.Easing;
using DG.Tweening;
using UnityEngine.Serialization;
using I2.Loc;

namespace MixyCreeps
{
  public class PanelScroller : MonoBehaviour
  {
    [SerializeField] private float navigationDuration = 1;
    [SerializeField, FormerlySerializedAs("mixingDuration1")] private float mixToMachineDuration = 1;
    [SerializeField, FormerlySerializedAs("mixingDuration2")] private float mixToChildSelectionDuration = 1;

    [SerializeField] private RectTransform scroll;

    [SerializeField] private MixingManager mixingManager;
    [SerializeField] private ChildSelectionManager childSelectionManager;

    [SerializeField] private WayPoint mixWP;
    [SerializeField] private WayPoint machineWP;
    [SerializeField] private WayPoint childSelectionWP;

    [SerializeField, Header("Navigation")] private Ease navigationEase;

    [SerializeField, Header("Mixing"), FormerlySerializedAs("mixingEase1")] private Ease mixToMachineEase;
    [SerializeField, FormerlySerializedAs("mixingEase2")] private Ease mixToChildSelectionEase;

    private IEnumerator currentScroll;

    private WayPoint currentWaypoint;

    [SerializeField] private Button goToChildSelectionButton;
    [SerializeField] private Button goToMixButton;

    private Image goToChildSelectionImage;
    private bool popupConfirmationOpenned;

    private void OnRectTransformDimensionsChange()
    {
      // Restacks the children so each one sits just below the previous, counting from y 0.
      // Example: heights 100, 200 and 300 put child 1 at 0-50-100 = -150 and child 2 at
      // -150-100-150 = -400; child 0 keeps its own position.
      float posY = 0;
      for (int i = 1; i < scroll.childCount; i++)
      {
        RectTransform prevItem = (RectTransform) scroll.GetChild(i - 1);
        RectTransform item = (RectTransform) scroll.GetChild(i);
        Vector2 pos = item.anchoredPosition;
        posY = posY - prevItem.rect.height / 2 - item.rect.height / 2;
        pos.y = posY;
        item.anchoredPosition = pos;
      }
    }

    private void Awake()
    {
      currentWaypoint = mixWP;
      goToChildSelectionImage = goToChildSelectionButton.GetComponent<Image>();
      
      // The child-selection button stays hidden and inactive until at least one child is unlocked.
      goToChildSelectionButton.interactable = DataCenter.LocalData.UnlockedChildrenCount > 0;
      goToChildSelectionImage.enabled = DataCenter.LocalData.UnlockedChildrenCount > 0;
    }

    private void Start()
    {
      // Chooses the first panel without animation: child selection when it was explicitly
      // requested, or by default when children exist; otherwise the mix panel.
      if (Global.Goto == Global.Panel.ChildSelection || (Global.Goto == Global.Panel.Default && DataCenter.LocalData.UnlockedChildrenCount > 0))
      {
        GoToChildSelection();
      }
      else
      {
        GoToMix();
      }
    }

    private void OnEnable()
    {
      // The listeners only live while the component is enabled, so events sent while it is
      // disabled are ignored.
      EventManager.Instance.AddListener("BACK", this, OnBack);
      EventManager.Instance.AddListener("START_MIX_SEQUENCE", this, OnMix);
      EventManager.Instance.AddListener("END_MIX_SEQUENCE", this, OnEndMix);
    }

    private void OnDisable()
    {
      EventManager.Instance.RemoveListener("BACK", this);
      EventManager.Instance.RemoveListener("START_MIX_SEQUENCE", this);
      EventManager.Instance.RemoveListener("END_MIX_SEQUENCE", this);
    }

    private void OnBack(object Sender, object[] Params)
    {
      // Back leaves the mix panel for child selection and, from child selection, asks whether to
      // quit; at the machine waypoint it does nothing.
      if (currentWaypoint == mixWP)
      {
        ScrollToChildSelection();
      }
      else if (!popupConfirmationOpenned && currentWaypoint == childSelectionWP)
      {
        // The flag stops a second popup from opening; only the cancel action clears it.
        popupConfirmationOpenned = true;
        EventManager.Instance.PostNotification("OPEN_POPUP", this, Popup.Confirmation, ScriptLocalization.Get("UI/Exit"), new Action(() =>
        {
          Application.Quit();
        }), new Action(() =>
        {
          popupConfirmationOpenned = false;
        }));
      }
    }

    private void OnMix(object Sender, object[] Params)
    {
      // Both buttons are locked during the mix. OnEndMix unlocks only child selection and shows
      // its image, which Awake may have hidden before the first unlock.
      goToChildSelectionButton.interactable = false;
      goToMixButton.interactable = false;
    }

    private void OnEndMix(object Sender, object[] Params)
    {
      goToChildSelectionButton.interactable = true;
      goToChildSelectionImage.enabled = true;
    }

    private void Update()
    {
      // When no scroll is running, the strip is held on its waypoint every frame, even if the
      // waypoint moves.
      if (currentScroll == null)
        SetScrollY(currentWaypoint.Position.y);
    }

    private void SetScrollY(float y)
    {
      Vector2 pos = scroll.anchoredPosition;
      // The strip is offset by the negative waypoint y, so that waypoint lines up with the view.
      pos.y = -y;
      scroll.anchoredPosition = pos;
    }

    public void MixScrollToMachine(Action callback = null)
    {
      StartScroll(ScrollTo(mixWP, machineWP, mixToMachineDuration, mixToMachineEase, callback));
    }

    public void MixScrollToChildSelection(Action callback = null)
    {
      StartScroll(ScrollTo(machineWP, childSelectionWP, mixToChildSelectionDuration, mixToChildSelectionEase, callback));
    }

    public void ScrollToMixing()
    {
      StartScroll(ScrollTo(childSelectionWP, mixWP, navigationDuration, navigationEase));
    }

    public void ScrollToChildSelection()
    {
      StartScroll(ScrollTo(mixWP, childSelectionWP, navigationDuration, navigationEase));
    }

    private void StartScroll(IEnumerator scroll)
    {
      // Any scroll still running is stopped first, so its end steps (PostScrollTo and its
      // callback) never run.
      StopScroll();

      currentScroll = scroll;
      StartCoroutine(scroll);
    }

    private void StopScroll()
    {
      if (currentScroll != null)
      {
        StopCoroutine(currentScroll);
        currentScroll = null;
      }
    }

    private IEnumerator ScrollTo(WayPoint from, WayPoint to, float duration, Ease ease, Action callback = null)
    {
      PreScrollTo(to);

      float time = 0;
      while (time < duration)
      {
        // Clamping makes the last frame land exactly on duration, so p reaches the ease's end
        // value.
        time = Mathf.Min(duration, time + Time.deltaTime);
        float p = EaseManager.Evaluate(ease, null, time, duration, 0, 0);
        // The unclamped lerp lets easings that overshoot carry the strip past the target and back.
        SetScrollY(Mathf.LerpUnclamped(from.Position.y, to.Position.y, p));

        yield return null;
      }

      // The waypoint only changes on arrival, so Update keeps pinning to the new one once
      // currentScroll is cleared.
      currentWaypoint = to;

      PostScrollTo(to);

      StopScroll();

      if (callback != null)
        callback.Invoke();
    }

    /// <summary>
    /// Instant jump that runs the same before and after hooks as an animated scroll.
    /// </summary>
    private void GoTo(WayPoint wp)
    {
      PreScrollTo(wp);

      SetScrollY(wp.Position.y);

      currentWaypoint = wp;

      PostScrollTo(wp);
    }

    private void GoToChildSelection()
    {
      GoTo(childSelectionWP);
    }

    private void GoToMix()
    {
      GoTo(mixWP);
    }

    private void PreScrollTo(WayPoint to)
    {
      // Heading to the machine waypoint locks both buttons and switches neither panel.
      if (to != mixWP)
      {
        goToChildSelectionButton.interactable = false;
      }

      if (to != childSelectionWP)
      {
        goToMixButton.interactable = false;
      }

      if (to == mixWP)
      {
        mixingManager.gameObject.SetActive(true);
        childSelectionManager.OnLeave();
      }
      else if (to == childSelectionWP)
      {
        childSelectionManager.gameObject.SetActive(true);
        mixingManager.OnLeave();

        goToMixButton.interactable = false;
      }
    }

    private void PostScrollTo(WayPoint to)
    {
      if (to == mixWP)
      {
        childSelectionManager.gameObject.SetActive(false);
        mixingManager.OnArrived();

        goToChildSelectionButton.interactable = true;
      }
      else if (to == childSelectionWP)
      {
        mixingManager.gameObject.SetActive(false);
        childSelectionManager.OnArrived();

        goToMixButton.interactable = true;
      }
    }
  }
}
