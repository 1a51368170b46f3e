/*
 * The mix_select group: a vertical scroll of three panels (mixing, the mixing machine, child
 * selection) that PanelScroller moves between, the mixing inventory and slots, the shop buttons,
 * the mix animation, the child-selection carousel with its descriptions and play button, the coin
 * counter, the gestures, the menu's sounds and music, the confirmation popup and the
 * auto-started loading.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps.Start
{
    public static partial class SceneBuilders
    {
        /// <summary>
        /// The component hosts come first: the scroller and the mixing animation are added to the
        /// canvas before any panel is built, because MachinePanel fills the animation and the
        /// scroller is given what the three panel builders return.
        /// </summary>
        static void MixSelect()
        {
            Camera camera = Build.MainCamera(0, 0);
            RectTransform canvas = Build.CameraCanvas("MixSelectCanvas", camera);
            // The scroll is one screen in size, and the panels are stacked inside it one screen
            // height apart, at y 0, -1080 and -2160.
            RectTransform scroll = Build.Ui("Scroll", canvas, 0, 0, 1920, 1080);
            var scroller = canvas.gameObject.Add<PanelScroller>();
            var animation = canvas.gameObject.Add<MixingAnimation>();
            // The coin label is parented to the canvas, not to the scroll, so it is not one of the
            // panels the scroller moves between.
            Text coins = Build.Label("Coins", canvas, -800, 480);
            // One label serves two users: its transform becomes the sell button's coin counter,
            // and the display goes to the child-selection manager.
            TotalCoinDisplay coinDisplay = coins.gameObject.Add<TotalCoinDisplay>().Set("display", coins);

            // The navigation buttons come back as out parameters. They are built inside their
            // panels, but their click handlers are scroller methods, so they are wired here once
            // both exist.
            MixingManager mixing = MixPanel(scroll, coins.transform, out Button goToChildSelection);
            MachinePanel(scroll, animation);
            ChildSelectionManager childSelection = ChildSelectionPanel(scroll, coinDisplay, out Button goToMix);

            goToChildSelection.onClick.AddListener(scroller.ScrollToChildSelection);
            goToMix.onClick.AddListener(scroller.ScrollToMixing);
            // Each waypoint's y matches its panel's offset in the scroll, so scrolling to mixWP,
            // machineWP or childSelectionWP brings that panel into the scroll's frame.
            scroller.Set("scroll", scroll)
                .Set("mixingManager", mixing)
                .Set("childSelectionManager", childSelection)
                .Set("mixWP", WayPoint("MixWP", scroll, 0))
                .Set("machineWP", WayPoint("MachineWP", scroll, -1080))
                .Set("childSelectionWP", WayPoint("ChildSelectionWP", scroll, -2160))
                .Set("navigationEase", DG.Tweening.Ease.InOutSine)
                .Set("mixToMachineEase", DG.Tweening.Ease.InOutSine)
                .Set("mixToChildSelectionEase", DG.Tweening.Ease.InOutSine)
                .Set("goToChildSelectionButton", goToChildSelection)
                .Set("goToMixButton", goToMix);

            PlayerInput();
            // The sound manager made from the menu clips also carries the background music, given
            // the single clip name MenuMusic.
            Sounds<SoundManager>(GameAssets.MenuClips).gameObject.Add<BackGroundMusic>().Set("clipNames", new[] { "MenuMusic" });
            Build.Obj("RemoveDuplicates").Add<RemoveDuplicates>();
            ConfirmationPopup(canvas);
            // The loader is built for this group in AutoLoad mode.
            Loader(LoadingManager.Scene.MixSelect, LoadingManager.Mode.AutoLoad);
        }

        /// <summary>
        /// Each waypoint is a screen-sized rect at the given y in the scroll, holding a
        /// WayPointAnchoredPosition whose RelativeParent is the scroll. The returned value is the
        /// WayPoint component, not the rect.
        /// </summary>
        static WayPoint WayPoint(string name, RectTransform scroll, float y)
        {
            RectTransform point = Build.Ui(name, scroll, 0, y, 1920, 1080);
            point.gameObject.Add<WayPointAnchoredPosition>().RelativeParent = scroll;
            return point.gameObject.Add<WayPoint>();
        }

        static MixingManager MixPanel(RectTransform scroll, Transform coinCounter, out Button goToChildSelection)
        {
            RectTransform panel = Build.Ui("MixPanel", scroll, 0, 0, 1920, 1080);
            var inputSlots = new InputSlot[2];
            // Index 0 is the left slot at x -300 and index 1 the right slot at x 300, both at y
            // 150.
            for (int i = 0; i < 2; i++)
            {
                RectTransform slot = Build.Ui(i == 0 ? "InputSlotLeft" : "InputSlotRight", panel, i == 0 ? -300 : 300, 150, 150, 150);
                inputSlots[i] = slot.gameObject.Add<InputSlot>()
                    .Set("content", Build.SlotContent(slot))
                    .Set("pipeBody", Build.Image("Pipe", slot, 0, -200, 60, 250))
                    .Set("indicator", Build.Image("Indicator", slot, 0, 0, 170, 170));
                // A new Material is made on each pass, so the two pipes never share one material
                // object.
                inputSlots[i].PipeBody.material = new Material(Shader.Find("Pipe"));
            }

            var mixing = panel.gameObject.Add<MixingManager>();
            var shop = panel.gameObject.Add<ShopManager>();
            Button mix = Build.Button("MixButton", panel, 0, -100, mixing.Mix);
            // The mix button starts off; Host's screen command prints it with "(off)".
            mix.interactable = false;
            mix.gameObject.Add<StandardButtonAnimation>();

            // Anchored to the panel's bottom right corner: it waits out of the screen, beyond that edge.
            RectTransform sell = Build.Image("SellButton", panel, 0, 0, 150, 150).Rect();
            sell.anchorMin = sell.anchorMax = sell.pivot = new Vector2(1, 0);
            // With the pivot at (1, 0), the button's own bottom right corner sits 40 units left of
            // the panel's corner and 40 units above it.
            sell.anchoredPosition = new Vector2(-40, 40);
            Text sellPrice = Build.Label("SellPrice", sell, 0, -100);
            // The sell button's spawning point is its own rect. Its coin counter is the Coins
            // label passed in, and its prefab is GameAssets.MenuCoin.
            var sellButton = sell.gameObject.Add<SellButton>()
                .Set("content", Build.SlotContent(sell))
                .Set("normalImage", Build.Blank("Sell"))
                .Set("sellingImage", Build.Blank("Selling"))
                .Set("sellPrice", sellPrice)
                .Set("coinCounter", coinCounter)
                .Set("coinPrefab", GameAssets.MenuCoin)
                .Set("spawningPoint", sell);

            // Pressing the buy button calls ShopManager.BuyRandomEssence on the shop that shares
            // this panel with MixingManager.
            Button buy = Build.Button("BuyButton", panel, -800, -380, shop.BuyRandomEssence);
            buy.gameObject.Add<BuyButton>()
                .Set("content", Build.SlotContent((RectTransform)buy.transform))
                .Set("price", Build.Label("BuyPrice", buy.transform, 0, -100));

            // No click handler is given here; MixSelect adds ScrollToChildSelection after the
            // scroller exists.
            goToChildSelection = Build.Button("GoToChildSelectionButton", panel, 800, 450);
            goToChildSelection.gameObject.Add<StandardButtonAnimation>();

            // The inventory row holds the slots made from GameAssets.InventorySlot. InventoryRow
            // re-centres them every frame.
            RectTransform inventory = Build.Ui("Inventory", panel, 0, -380, 600, 150);
            inventory.gameObject.Add<InventoryRow>();
            mixing.Set("parentThumbnails", inventory)
                .Set("slotPrefab", GameAssets.InventorySlot)
                .Set("inputSlots", inputSlots)
                .Set("mixButton", mix)
                .Set("draggingPanel", Build.Ui("DraggingPanel", panel, 0, 0, 150, 150))
                .Set("sellButton", sellButton)
                .Set("mixCreatureName", Build.Label("MixCreatureName", panel, 0, 350))
                .Set("mixStatus", Build.Label("MixStatus", panel, 0, 280));
            return mixing;
        }

        /// <summary>
        /// The machine panel sits at -1080, matching machineWP. It has no component of its own and
        /// only fills the MixingAnimation passed in. Its two start points (x -250 and 250, y 300)
        /// sit just below the pipe ends at y 400, inside the machine rect.
        /// </summary>
        static void MachinePanel(RectTransform scroll, MixingAnimation animation)
        {
            RectTransform panel = Build.Ui("MachinePanel", scroll, 0, -1080, 1920, 1080);
            RectTransform machine = Build.Image("Machine", panel, 0, 0, 800, 800).Rect();
            Image mixImage = Build.Image("MixImage", machine, 0, 0, 350, 350);
            animation.Set("inMachineLeftStart", Build.Ui("InMachineLeft", machine, -250, 300, 150, 150))
                .Set("inMachineRightStart", Build.Ui("InMachineRight", machine, 250, 300, 150, 150))
                .Set("pipeBottomLeft", Build.Image("PipeBottomLeft", machine, -250, 400, 60, 100).Rect())
                .Set("pipeBottomRight", Build.Image("PipeBottomRight", machine, 250, 400, 60, 100).Rect())
                .Set("mixImage", mixImage)
                .Set("fadeImage", Build.Image("MixFade", panel, 0, 0, 1920, 1080))
                .Set("unlockText", Build.Label("UnlockText", panel, 0, 400, "New creature!"))
                .Set("minionNameText", Build.Label("MinionNameText", panel, 0, -400))
                .Set("flashImage", Build.Image("MixFlash", panel, 0, 0, 1920, 1080))
                .Set("starPs", Build.Obj("StarParticles", machine).Add<ParticleSystem>())
                .Set("flashPs", Build.Obj("FlashParticles", machine).Add<ParticleSystem>())
                .Set("machineObject", machine.gameObject)
                .Set("collisionFX", "Fusion")
                .Set("prepareFusion", "PrepareFusion");
        }

        static ChildSelectionManager ChildSelectionPanel(RectTransform scroll, TotalCoinDisplay coins, out Button goToMix)
        {
            RectTransform panel = Build.Ui("ChildSelectionPanel", scroll, 0, -2160, 1920, 1080);
            // No handler is passed to the play button. Its two listeners are added next, in this
            // order, so OnPlayPressed runs before GoToRun on each click.
            Button play = Build.Button("PlayButton", panel, 0, -420);
            var playButton = play.gameObject.Add<PlayButton>();
            play.onClick.AddListener(playButton.OnPlayPressed);
            play.onClick.AddListener(playButton.GoToRun);
            play.gameObject.Add<PlayButtonAnimation>();

            // The scaling curve's keys fall from 1 at time 0 to 0 at time 1, and the snapping
            // curve's keys rise from 0 to 1. Both use default key tangents, so neither is a
            // straight line.
            var manager = panel.gameObject.Add<ChildSelectionManager>()
                .Set("scalingCurve", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0)))
                .Set("snappingCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)))
                .Set("content", Build.Ui("Cards", panel, 0, 0, 1920, 600))
                .Set("playButton", play)
                .Set("starsCounter", Build.Label("StarsCounter", panel, 800, 480))
                .Set("totalCoinDisplay", coins)
                .Set("unlockedCreatureDescription", Description<UnlockedCreatureDescription>(panel, "UnlockedDescription",
                    ("nameText", "CreatureName", ""), ("titleText", "CreatureTitle", "")))
                .Set("lockedCreatureDescription", Description<LockedCreatureDescription>(panel, "LockedDescription",
                    ("plus", "RecipePlus", "+"), ("result", "RecipeResult", "= ?")));
            panel.gameObject.Add<ChildSelectionSound>().Set("clipName", "NextCard");
            panel.gameObject.Add<ChildSelectionTween>();

            // This works like GoToChildSelectionButton: it is placed at the top left, and its
            // handler, ScrollToMixing, is added in MixSelect.
            goToMix = Build.Button("GoToMixButton", panel, -800, 450);
            goToMix.gameObject.Add<StandardButtonAnimation>();
            return manager;
        }

        /// <summary>
        /// Each text entry sets the named field on the component to a new label. Labels step 300
        /// units right from x -150 at y 100. For the locked description that puts "+" at -150 and
        /// "= ?" at 150, between the recipe rects at -300 and 300.
        /// </summary>
        static T Description<T>(RectTransform panel, string name, params (string field, string name, string text)[] texts) where T : CreatureDescription
        {
            RectTransform description = Build.Ui(name, panel, 0, 330, 1200, 300);
            var component = description.gameObject.Add<T>()
                .Set("recipeLeft", Build.Ui("RecipeLeft", description, -300, 0, 150, 150))
                .Set("recipeRight", Build.Ui("RecipeRight", description, 300, 0, 150, 150));
            for (int i = 0; i < texts.Length; i++)
                component.Set(texts[i].field, Build.Label(texts[i].name, description, -150 + 300 * i, 100, texts[i].text));
            // Shown by ChildSelectionManager, which activates the one it needs.
            description.gameObject.SetActive(false);
            return component;
        }

        /// <summary>The yes/no popup that PopUpConfirmation fills from OPEN_POPUP.</summary>
        static void ConfirmationPopup(RectTransform canvas)
        {
            // The popup is centred on the canvas, with Ok at x -200 and Cancel at 200 on its lower
            // half, each calling the matching PopUpConfirmation method.
            RectTransform popup = Build.Image("ConfirmationPopup", canvas, 0, 0, 900, 500).Rect();
            var confirmation = popup.gameObject.Add<PopUpConfirmation>()
                .Set("PopupName", Popup.Confirmation)
                .Set("text", Build.Label("ConfirmationText", popup, 0, 100));
            Build.Button("OkButton", popup, -200, -150, confirmation.Ok);
            Build.Button("CancelButton", popup, 200, -150, confirmation.Cancel);
        }
    }

    /// <summary>
    /// The layout group the scene gives the essence inventory: its active slots in a row, centred,
    /// each as wide as its rect (the stand-in engine lays nothing out).
    /// </summary>
    public class InventoryRow : MonoBehaviour
    {
        /// <summary>
        /// This runs in LateUpdate, so slots that are added, removed or toggled during this frame's
        /// updates are placed before the frame ends.
        /// </summary>
        void LateUpdate()
        {
            // Only children whose own active flag is set are laid out. A hidden slot leaves no
            // gap, and the rest close up around it.
            RectTransform[] slots = transform.Cast<RectTransform>().Where(slot => slot.gameObject.activeSelf).ToArray();
            // The row starts half the total width left of centre. For three 150-wide slots, the
            // total is 450 and x starts at -225, giving centres at -150, 0 and 150.
            float x = -slots.Sum(slot => slot.sizeDelta.x) / 2;
            foreach (RectTransform slot in slots)
            {
                // Each slot is centred on its share of the row, taking sizeDelta.x as its width,
                // and its y is set to 0 on every pass.
                slot.anchoredPosition = new Vector2(x + slot.sizeDelta.x / 2, 0);
                x += slot.sizeDelta.x;
            }
        }
    }
}
