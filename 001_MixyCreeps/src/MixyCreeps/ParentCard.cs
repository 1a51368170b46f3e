/*
 * Implements a draggable essence card. Pointer down lifts it into the dragging panel, enlarges it
 * and sets it as the single static Dragged card, and OnDrag then follows the finger at the grab
 * offset. Pointer up treats the release as a tap, a sale, a swap with the TouchingSlot that
 * MixingManager marked, or a return to its slot. Create builds a card with its essence graphic and
 * links it to the manager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace MixyCreeps
{
  public class ParentCard : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
  {
    [SerializeField] private float clickTimeThreshold = 0.1f;

    /// <summary>
    /// Shared by all cards; every card's Awake and OnDisable reset it to null.
    /// </summary>
    public static ParentCard Dragged { get; private set; }

    public bool CanDrag { get; set; }

    public EssenceOwned EssenceOwned { get; private set; }

    private Tweener currentMovementTween;

    private RectTransform cachedTransform;

    /// <summary>
    /// cachedTransform is only set in Init, so Position, GetRect and the pointer handlers need Init
    /// to have run.
    /// </summary>
    public Vector3 Position { get { return cachedTransform.position; } }

    /// <summary>
    /// Typed as MonoBehaviour because it holds either a CardSlot or the SellButton.
    /// </summary>
    public MonoBehaviour TouchingSlot { get; set; }

    public CardSlot Slot { get; set; }

    private MixingManager mixingManager;

    private Vector2 fingerOffset;

    private Vector2 startDraggingPosition;

    private float dragStartTime;

    private void Awake()
    {
      Dragged = null;
    }

    private void OnEnable()
    {
      CanDrag = true;
    }

    public void Init(MixingManager mixingManager)
    {
      cachedTransform = (RectTransform) transform;
      this.mixingManager = mixingManager;
    }

    private void OnDisable()
    {
      Dragged = null;
    }

    private void GrowSelection()
    {
      TweenScale(2.25f);
    }

    public void TweenScale(float targetScale)
    {
      cachedTransform.DOScale(targetScale, 0.5f).SetEase(Ease.OutBack);
    }

    public void TweenMove(Vector3 targetPosition)
    {
      currentMovementTween.Complete();
      currentMovementTween = transform.DOLocalMove(targetPosition, 0.5f).SetEase(Ease.OutExpo);
    }

    public void OnDrag(PointerEventData eventData)
    {
      if (CanDrag == false)
        return;

      // The Vector2 cast drops z, and fingerOffset keeps the grabbed point under the finger.
      cachedTransform.position = (Vector2) Camera.main.ScreenToWorldPoint(eventData.position) + fingerOffset;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
      if (CanDrag == false)
        return;
      
      dragStartTime = Time.time;
      
      // A running move is finished first, so the grab offset is measured from the card's final
      // position.
      if (currentMovementTween != null)
        currentMovementTween.Complete();

      startDraggingPosition = Camera.main.ScreenToWorldPoint(eventData.position);
      fingerOffset = (Vector2) cachedTransform.position - startDraggingPosition;
      
      SoundManager.Instance.PlayClip(FX_CLIP.ESSENCE_GRAB);
      
      mixingManager.ParentToDraggingPanel(cachedTransform);
      
      GrowSelection();
      
      Dragged = this;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
      if (CanDrag == false)
        return;
      
      Vector2 draggedDistance = (Vector2) Camera.main.ScreenToWorldPoint(eventData.position) - startDraggingPosition;
      float dragTime = Time.time - dragStartTime;
      
      // Counts as a tap when the drag is under 0.2 world units and lasts at most
      // clickTimeThreshold. Example: 0.05 units in 0.08 s is a tap, while 0.05 units in 0.3 s is
      // judged by where the card was dropped.
      if (draggedDistance.magnitude < 0.2f && dragTime <= clickTimeThreshold)
      {
        SwapSlot();
        
        SoundManager.Instance.PlayClip(FX_CLIP.ESSENCE_RELEASE);
      }
      else if (TouchingSlot is SellButton)
      {
        mixingManager.GetComponent<ShopManager>().Sell(this);
        
        SoundManager.Instance.PlayClip(FX_CLIP.ESSENCE_SELL);
      }
      else if (TouchingSlot is CardSlot && this != ((CardSlot)TouchingSlot).Card)
      {
        SoundManager.Instance.PlayClip(FX_CLIP.ESSENCE_RELEASE);
        
        mixingManager.Swap(this, (CardSlot) TouchingSlot);
      }
      else
      {
        SoundManager.Instance.PlayClip(FX_CLIP.ESSENCE_RELEASE);
        
        Cancel();
      }

      Dragged = null;
    }

    private void SwapSlot()
    {
      // A tap moves a card from an input slot to inventory, or from inventory to a free input
      // slot; when both inputs are full it snaps back.
      if (Slot is InputSlot)
        mixingManager.Swap(this, mixingManager.GetFreeInventorySlot());
      else
      {
        CardSlot freeInputSlot = mixingManager.GetFreeInputSlot();
        if (freeInputSlot != null)
          mixingManager.Swap(this, mixingManager.GetFreeInputSlot());
        else
          Cancel();
      }
    }

    public Rect GetRect()
    {
      return cachedTransform.GetWorldSpaceRect();
    }

    public void Cancel()
    {
      // Puts the card back in its own slot, or in the first free inventory slot when it has none.
      if (Slot != null)
        Slot.SetCard(this);
      else
      {
        mixingManager.PlaceInInventory(this);
      }
    }

    public void SetToInputSlot(InputSlot inputSlot)
    {
      if (inputSlot.Card != null)
      {
        mixingManager.Swap(this, inputSlot);
      }
      else
      {
        inputSlot.SetCard(this);
      }
    }

    public static ParentCard Create(MixingManager mixingManager, EssenceOwned essenceOwned)
    {
      ParentCard parentCard = Instantiate(CreatureSettings.Instance.ParentCard);
      parentCard.name = essenceOwned.ParentData.Id + "Card";
      parentCard.EssenceOwned = essenceOwned;
      // The essence graphic becomes the first child so the card's other children draw over it.
      EssenceGraphic graphic = Instantiate(essenceOwned.ParentData.Draggable.Asset);
      graphic.transform.SetParent(parentCard.transform, false);
      graphic.transform.SetAsFirstSibling();
      parentCard.Init(mixingManager);
      return parentCard;
    }
  }
}
