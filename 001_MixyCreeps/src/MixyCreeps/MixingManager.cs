/*
 * Runs the essence-mixing panel. Once the load-complete event has arrived and the panel is active,
 * it builds a fixed pool of inventory slots, fills them with one card per owned essence and sets
 * up the input slots. While a card is dragged, Update marks the nearest valid slot or sell button
 * under it each frame. The card's pointer handlers then call Swap, which moves cards and checks
 * again whether the two input slots hold a valid pair whose child is not yet unlocked. Mix uses up
 * both parents, unlocks and selects the child, locks dragging and posts the mix-sequence event.
 */
using UnityEngine;
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using Altator.MessageSystem;
using UnityEngine.UI;
using UnityEngine.Serialization;
using DG.Tweening;

namespace MixyCreeps
{
  public class MixingManager : MonoBehaviour, IScrolledPanel
  {
    [SerializeField] private Transform parentThumbnails;
    [SerializeField] private InventorySlot slotPrefab;
    [SerializeField] private InputSlot[] inputSlots;

    [SerializeField] private Button mixButton;

    /// <summary>
    /// Scratch list that every GetTouchedSlot call clears and refills; only its nearest entry is
    /// returned.
    /// </summary>
    private List<CardSlot> touchedSlots = new List<CardSlot>();

    [SerializeField] private Transform draggingPanel;

    [SerializeField] private SellButton sellButton;

    [SerializeField, FormerlySerializedAs("creatureFusionText")] private Text mixCreatureName;
    [SerializeField, FormerlySerializedAs("fusionText")] private Text mixStatus;

    private InventorySlot[] inventorySlots;

    /// <summary>
    /// Set by Mix and cleared in OnEnable; while it is true, CheckMixing keeps the mix button
    /// disabled.
    /// </summary>
    private bool mixDone;

    /// <summary>
    /// Delay in seconds that Redo waits before handing the parents back to the inventory.
    /// </summary>
    public float waitForRedo = 1f;

    /// <summary>
    /// resourceLoaded is set once the load event arrives; isInitialized makes Init build the slots
    /// only once, so showing the panel again does not duplicate them.
    /// </summary>
    private bool resourceLoaded;
    private bool isInitialized;

    private void Awake()
    {
      // The listener is added in Awake and removed only in OnDestroy, so deactivating the panel
      // does not unregister it.
      EventManager.Instance.AddListener("ON_LOAD_COMPLETE", this, OnLoadComplete);

      gameObject.SetActive(false);
    }

    private void OnEnable()
    {
      mixDone = false;
      // If resources are not loaded yet, Init is left to OnLoadComplete.
      if (resourceLoaded)
        Init();
    }

    private void OnDestroy()
    {
      EventManager.Instance.RemoveListener("ON_LOAD_COMPLETE", this);

      // Frees the essence and thumbnail assets that the panel's cards and slots used.
      CreatureDatabase.UnLoadAllEssenceDraggable();
      CreatureDatabase.UnLoadAllEssenceIcon();
      CreatureDatabase.UnLoadAllCreatureThumbnail(DataCenter.LocalData.SelectedChild);
    }

    private void OnLoadComplete(object Sender, object[] Params)
    {
      resourceLoaded = true;

      // When loading finishes while the panel is hidden, Init waits for the next OnEnable.
      if (gameObject.activeSelf)
        Init();
    }

    private void Init()
    {
      if (isInitialized == false)
      {
        isInitialized = true;

        // One slot per Global.MaxEssenceCount; a card that finds no free slot in PlaceInInventory
        // is not placed.
        CreateInventorySlots(Global.MaxEssenceCount);

        FillBaseSlots();

        InitializeInputSlots();

        // Name and status start at zero scale, so they stay invisible until CheckDisplayedName
        // tweens them in.
        mixCreatureName.transform.localScale = Vector3.zero;
        mixStatus.transform.localScale = Vector3.zero;
      }
    }

    private void CreateInventorySlots(int count)
    {
      inventorySlots = new InventorySlot[count];

      for (int i = 0; i < inventorySlots.Length; i++)
      {
        InventorySlot slot = Instantiate<InventorySlot>(slotPrefab);
        slot.Init(this);
        // Passing false keeps the prefab's local layout values instead of its world position.
        slot.transform.SetParent(parentThumbnails, false);
        inventorySlots[i] = slot;
      }
    }

    private void FillBaseSlots()
    {
      foreach (EssenceOwned essenceOwned in DataCenter.LocalData.ForeachEssenceOwned())
        AddEssence(essenceOwned);
    }

    public void AddEssence(EssenceOwned essenceOwned)
    {
      ParentCard card = ParentCard.Create(this, essenceOwned);
      PlaceInInventory(card);

      // Zero offsets stretch the card to exactly fill its anchors once it has been placed.
      card.GetComponent<RectTransform>().offsetMin = Vector2.zero;
      card.GetComponent<RectTransform>().offsetMax = Vector2.zero;
    }

    public void PlaceInInventory(ParentCard parentCard)
    {
      InventorySlot inventorySlot = GetFreeInventorySlot();
      if (inventorySlot != null)
      {
        inventorySlot.SetCard(parentCard);
      }
    }

    private void InitializeInputSlots()
    {
      foreach (var inputSlot in inputSlots)
        inputSlot.Init(this);
    }

    /// <summary>
    /// Exchanges the contents of the card's current slot and toSlot, and either side may be empty.
    /// Example: inventory card X dropped on an empty input slot gives toCard null, so the inventory
    /// slot is set empty and the input slot gets X.
    /// </summary>
    internal void Swap(ParentCard fromCard, CardSlot toSlot)
    {
      CardSlot fromSlot = fromCard.Slot;
      ParentCard toCard = toSlot.Card;

      // Both cards lose their slot link before either SetCard runs, so each SetCard sees an
      // unassigned card.
      if (toCard != null)
        toCard.Slot = null;
      if (fromCard != null)
        fromCard.Slot = null;

      if (fromSlot != null)
        fromSlot.SetCard(toCard);
      if (toSlot != null)
        toSlot.SetCard(fromCard);

      CheckMixing();
    }

    /// <summary>
    /// Enables mixing only when no mix was done this visit, every input slot is filled, the
    /// database accepts the pair and its child is not unlocked; the &amp;&amp; short-circuits keep
    /// empty slots from being dereferenced.
    /// </summary>
    internal void CheckMixing()
    {
      bool canMix = (mixDone == false);

      foreach (InputSlot slot in inputSlots)
        canMix &= (slot.Card != null);

      // Reads input slots 0 and 1 directly, so at least two input slots must be configured.
      canMix = canMix && CreatureDatabase.IsValidCouple(inputSlots[0].Card.EssenceOwned.ParentData, inputSlots[1].Card.EssenceOwned.ParentData);

      // Runs before the unlocked test, so a valid pair that is already unlocked still shows its
      // name with the already-mixed text.
      CheckDisplayedName(canMix);

      canMix = canMix && DataCenter.LocalData.IsUnlocked(CreatureDatabase.FindChild(inputSlots[0].Card.EssenceOwned.ParentData, inputSlots[1].Card.EssenceOwned.ParentData)) == false;

      mixButton.interactable = canMix;
    }

    /// <summary>
    /// Shows one of four states: known child with name and already-mixed text, unknown valid child
    /// as "???", an invalid pair as cannot-mix, or nothing.
    /// </summary>
    private void CheckDisplayedName(bool canMix)
    {
      if (canMix)
      {
        if (DataCenter.LocalData.IsUnlocked(CreatureDatabase.FindChild(inputSlots[0].Card.EssenceOwned.ParentData, inputSlots[1].Card.EssenceOwned.ParentData)))
        {
          CreatureData data = CreatureDatabase.FindChild(inputSlots[0].Card.EssenceOwned.ParentData, inputSlots[1].Card.EssenceOwned.ParentData);
          mixCreatureName.text = data.Name + "\n" + data.Title;
          mixStatus.color = Color.yellow;
          mixStatus.text = ScriptLocalization.Get("UI/Already_mixed");
          mixCreatureName.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
          mixStatus.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        }
        else
        {
          mixStatus.color = Color.white;
          mixStatus.text = "???";
          mixCreatureName.transform.DOScale(0, 0.25f).SetEase(Ease.InBack);
          mixStatus.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack);
        }
      }
      else
      {
        // True when either input slot is empty.
        bool noneSelected = inputSlots[0].Card == null || inputSlots[1].Card == null;

        // Only reached with canMix false. Example: after a mix, mixDone makes canMix false while
        // the pair is still valid, so this test fails and both labels shrink away.
        if (noneSelected == false && CreatureDatabase.IsValidCouple(inputSlots[0].Card.EssenceOwned.ParentData, inputSlots[1].Card.EssenceOwned.ParentData) == false)
        {
          mixStatus.color = Color.yellow;
          mixStatus.text = ScriptLocalization.Get("UI/Cannot_mix");
          mixCreatureName.transform.DOScale(0, 0.25f).SetEase(Ease.InBack);
          mixStatus.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack);
        }
        else
        {
          mixCreatureName.transform.DOScale(0, 0.25f).SetEase(Ease.InBack);
          mixStatus.transform.DOScale(0, 0.25f).SetEase(Ease.InBack);
        }
      }
    }

    /// <summary>
    /// Needs a card that still sits in a slot, because Slot is used without a null check.
    /// </summary>
    internal void DestroyCard(ParentCard parentCard)
    {
      parentCard.Slot.Clear();
      Destroy(parentCard.gameObject);
    }

    /// <summary>
    /// Returns the first empty slot in array order, or null when every slot holds a card.
    /// </summary>
    public InventorySlot GetFreeInventorySlot()
    {
      for (int i = 0; i < inventorySlots.Length; i++)
      {
        InventorySlot slot = inventorySlots[i];

        if (slot.Card == null)
          return slot;
      }

      return null;
    }

    public InputSlot GetFreeInputSlot()
    {
      foreach (var inputSlot in inputSlots)
      {
        if (inputSlot.Card == null)
          return inputSlot;
      }

      return null;
    }

    public void ParentToDraggingPanel(Transform t)
    {
      t.SetParent(draggingPanel);
    }

    private void Update()
    {
      // Recomputed every frame while any card is dragged; ParentCard reads TouchingSlot when the
      // pointer is released.
      if (ParentCard.Dragged != null)
      {
        ParentCard.Dragged.TouchingSlot = null;
        CardSlot touchedSlot = GetTouchedSlot(ParentCard.Dragged);
        ParentCard.Dragged.TouchingSlot = touchedSlot;
      }
    }

    private CardSlot GetTouchedSlot(ParentCard dragged)
    {
      touchedSlots.Clear();
      // Input slots, inventory slots and the sell button are each tested for overlap with the
      // dragged card's world rect and for IsValid.
      var draggedRect = ParentCard.Dragged.GetRect();

      foreach (var slot in inputSlots)
      {
        if (draggedRect.Overlaps(slot.GetRect()))
        {
          if (slot.IsValid())
          {
            touchedSlots.Add(slot);
          }
        }
      }

      foreach (var slot in inventorySlots)
      {
        if (draggedRect.Overlaps(slot.GetRect()))
        {
          if (slot.IsValid())
          {
            touchedSlots.Add(slot);
          }
        }
      }

      if (draggedRect.Overlaps(sellButton.GetRect()))
      {
        if (sellButton.IsValid())
        {
          touchedSlots.Add(sellButton);
        }
      }

      if (touchedSlots.Count > 0)
      {
        // Sorts by distance to the dragged card, nearest first; Sign turns the difference into -1,
        // 0 or 1. Example: distances 3 and 5 give Sign(-2) = -1, so the slot at 3 comes first.
        touchedSlots.Sort((a, b) => (int) Mathf.Sign(Vector2.Distance(dragged.Position, a.Position) - Vector2.Distance(dragged.Position, b.Position)));
        // Scene-view lines to the two nearest candidates.
        Debug.DrawLine(touchedSlots[0].Position, dragged.Position);
        if (touchedSlots.Count > 1)
          Debug.DrawLine(touchedSlots[1].Position, dragged.Position);
        return touchedSlots[0];
      }

      return null;
    }

    /// <summary>
    /// Expects both input slots to be filled; the mix button is only interactable in that state.
    /// </summary>
    public void Mix()
    {
      // The essences are read before RemoveParents so the child lookup still has both parents.
      EssenceOwned a = inputSlots[0].Card.EssenceOwned;
      EssenceOwned b = inputSlots[1].Card.EssenceOwned;
      // The status label shrinks after a one-second delay.
      mixStatus.transform.DOScale(0, 0.25f).SetEase(Ease.InBack).SetDelay(1);

      CreatureData data = CreatureDatabase.FindChild(a.ParentData, b.ParentData);

      // Cards stay locked through the mix sequence; OnArrived unlocks them again.
      SetDrag(false);

      DataCenter.LocalData.RemoveParents(a, b);
      DataCenter.LocalData.UnlockNewChild(data);

      DataCenter.LocalData.SelectedChild = data;

      mixDone = true;

      EventManager.Instance.PostNotification("START_MIX_SEQUENCE", this, data.Id);

      // With mixDone now true, this disables the mix button.
      CheckMixing();
    }

    private IEnumerator Redo()
    {
      yield return new WaitForSeconds(waitForRedo);

      ReturnParents();

      parentThumbnails.gameObject.SetActive(true);
    }

    /// <summary>
    /// Moves every card left in an input slot back to the first free inventory slot.
    /// </summary>
    private void ReturnParents()
    {
      foreach (var inputSlot in inputSlots)
      {
        if (inputSlot.Card != null)
          PlaceInInventory(inputSlot.Card);
      }
    }

    private void SetDrag(bool enabled)
    {
      foreach (var inputSlot in inputSlots)
      {
        if (inputSlot.Card != null)
          inputSlot.Card.CanDrag = enabled;
      }

      foreach (var inventorySlot in inventorySlots)
      {
        if (inventorySlot.Card != null)
          inventorySlot.Card.CanDrag = enabled;
      }
    }

    public void OnArrived()
    {
      // Skipped before loading because inventorySlots is only created by Init.
      if (resourceLoaded)
        SetDrag(true);
    }

    public void OnLeave() { }
  }
}
