/*
 * The menu's Resources assets: CreatureSettings with its folders, the mixing rules (the data file
 * shipped with the game) and the card prefabs; per essence its draggable graphic and icon. The
 * menu's clips are here too.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps.Start
{
    public static partial class GameAssets
    {
        public static readonly AudioClip[] MenuClips =
            Clips(0.5f, FX_CLIP.ESSENCE_GRAB, FX_CLIP.ESSENCE_RELEASE, FX_CLIP.ESSENCE_SELL, "PrepareFusion", "Fusion", "NextCard")
            .Concat(Clips(60f, "MenuMusic")).ToArray();

        public static GameObject BlackScreen, MenuCoin;
        public static InventorySlot InventorySlot;

        static void RegisterMenu()
        {
            var settings = ScriptableObject.CreateInstance<CreatureSettings>();
            settings.name = "CreatureSettings";
            settings.CreatureControllers = Folder("Creatures/Controllers/{0}");
            settings.CreatureThumbnails = Folder("Creatures/Thumbnails/{0}");
            settings.CreatureTutorials = Folder("Creatures/Tutorials/{0}");
            settings.CreatureMetadatas = Folder("Creatures/Metadata/{0}");
            settings.EssenceDraggable = Folder("Essences/Draggable/{0}");
            settings.EssenceIcons = Folder("Essences/Icons/{0}");
            settings.MixingRules = Resources.Load<TextAsset>("MixingRules");
            settings.CreatureCard = Engine.BuildPrefab(CreatureCardPrefab);
            settings.ParentCard = Engine.BuildPrefab(() => Build.Stretch(Build.Ui("ParentCard", null)).gameObject.Add<ParentCard>());
            Engine.RegisterResource("CreatureSettings", settings);

            BlackScreen = Engine.BuildPrefab(() =>
            {
                RectTransform screen = Build.OverlayCanvas("LoadingBlackScreen");
                Build.Image("Black", screen, 0, 0, 1920, 1080).color = Color.black;
                return screen.gameObject;
            });
            MenuCoin = Engine.BuildPrefab(() =>
            {
                GameObject coin = Build.Obj("MenuCoin");
                coin.Add<SpriteRenderer>().sprite = Build.Blank("Coin");
                return coin;
            });
            InventorySlot = Engine.BuildPrefab(() =>
            {
                RectTransform slot = Build.Ui("InventorySlot", null, 0, 0, 150, 150);
                return slot.gameObject.Add<InventorySlot>().Set("content", Build.SlotContent(slot));
            });
        }

        /// <summary>Per essence of the mixing rules, its draggable graphic and its icon.</summary>
        static void RegisterEssences()
        {
            foreach (string essence in CreatureDatabase.ForeachParentData().Select(p => p.Id))
            {
                Engine.RegisterResource("Essences/Draggable/" + essence, Engine.BuildPrefab(() =>
                    Build.Stretch(Build.Art(essence + "Essence", null, essence + " essence").Rect()).gameObject.Add<EssenceGraphic>()));
                Engine.RegisterResource("Essences/Icons/" + essence, Engine.BuildPrefab(() =>
                    Build.Art(essence + "Icon", null, essence + " icon").gameObject.Add<EssenceIcon>()));
            }
        }

        static ResourceFolder Folder(string format) { return new ResourceFolder { Format = format }; }

        /// <summary>A creature's card in the child-selection carousel: tapped through its collider.</summary>
        static CreatureCard CreatureCardPrefab()
        {
            RectTransform card = Build.Ui("CreatureCard", null, 0, 0, 400, 500);
            card.gameObject.layer = Layers.CHILD_SELECTION.Layer;
            card.gameObject.Add<BoxCollider2D>().size = new Vector2(400, 500);
            Image platform = Build.Image("Platform", card, 0, -200, 400, 100);
            Image thumbnail = Build.Image("Thumbnail", card, 0, 0, 350, 350);
            RectTransform stars = Build.Ui("Stars", card, 0, 220, 300, 80);
            for (int i = 0; i < 3; i++) Build.Image("Star" + (i + 1), stars, -100 + 100 * i, 0, 80, 80).gameObject.SetActive(false);
            return card.gameObject.Add<CreatureCard>()
                .Set("thumbNailRenderer", thumbnail)
                .Set("platformRenderer", platform)
                .Set("spriteUnlocked", Build.Blank("Unlocked platform"))
                .Set("stars", stars);
        }
    }
}
