/*
 * The run's Resources assets: the item database with its item prefabs, and the theme database
 * with its one theme (landscape, background, ground and ceiling art, wall parts, spikes, item
 * sprites). The level is 64 x 36 units a chunk, 4 units a cell: the floor is y 0, the ceiling
 * y 36. Items take the layers the scripts test: walls, floor, ceiling and doors are "ground" (the
 * ray casts' layer), hazards "damage-item", scenery "landscape"; pick-ups are triggers.
 */
using System;
using System.Linq;
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class GameAssets
    {
        const string ThemeFolder = "Themes", ThemeName = "Hills";

        /// <summary>The run's effects, one clip per FX_CLIP name.</summary>
        public static readonly AudioClip[] RunClips = Clips(0.5f, typeof(FX_CLIP).GetFields()
            .Select(f => (string)f.GetValue(null)).Distinct().ToArray());

        static void RegisterRun()
        {
            var items = ScriptableObject.CreateInstance<ItemDatabase>();
            items.name = "ItemDatabase";
            items.CoinPrefab = Engine.BuildPrefab(() => Item<Coin>("Coin", 2, true));
            items.KeyPrefab = Engine.BuildPrefab(() => Item<Key>("Key", 2, true));
            items.ChestPrefab = Engine.BuildPrefab(() => Item<Chest>("Chest", 3, true));
            items.BigChestPrefab = Engine.BuildPrefab(BigChest);
            items.MinePrefab = Engine.BuildPrefab(() => Item<Mine>("Mine", 2.5f, true, "damage-item"));
            items.ExplosionPrefab = Engine.BuildPrefab(Explosion);
            items.DoorPrefab = Engine.BuildPrefab(Door);
            items.GroundPrefab = Engine.BuildPrefab(() => Border<Ground>("Ground", -2));
            items.CeilingPrefab = Engine.BuildPrefab(() => Border<Ceiling>("Ceiling", Global.CeilY + 2));
            // The creature outlives its kill effect by half a second only, and a won run ends when
            // the HUD has counted the big chest's coins (up to 2 s after the stars land): the
            // creature must still listen by then.
            items.DefaultKillPrefab = Engine.BuildPrefab(() => Build.Effect("Kill", null, 3));
            Engine.RegisterResource("ItemDatabase", items);

            var theme = ScriptableObject.CreateInstance<Theme>();
            theme.name = ThemeName;
            theme.Landscape = Engine.BuildPrefab(Landscape);
            theme.Background = Engine.BuildPrefab(() =>
                Build.Obj("Background").Add<SpriteRenderer>().gameObject.Add<Background>().Set("width", 64f));
            theme.Ground = new[] { Build.Blank("Ground") };
            theme.Ceiling = new[] { Build.Blank("Ceiling") };
            theme.WallPart = new[] { Engine.BuildPrefab(WallPart) };
            theme.GroundSpikes = new[] { Engine.BuildPrefab(() => Spikes<GroundSpikes>("GroundSpikes", -1)) };
            theme.CeilingSpikes = new[] { Engine.BuildPrefab(() => Spikes<CeilingSpikes>("CeilingSpikes", 1)) };
            theme.Mine = Build.Blank("Mine");
            theme.Coin = Build.Blank("Coin");
            theme.Key = Build.Blank("Key");
            theme.Chest = Build.Blank("Chest");
            theme.BigChest = Build.Blank("BigChest");
            Engine.RegisterResource(ThemeFolder + "/" + ThemeName, theme);

            var themes = ScriptableObject.CreateInstance<ThemeDatabase>();
            themes.name = "ThemeDatabase";
            themes.Set("dataFolderName", ThemeFolder).Set("themeNames", new[] { ThemeName });
            Engine.RegisterResource("ThemeDatabase", themes);
        }

        /// <summary>An item with its sprite and a square collider of the given side, centred on the cell.</summary>
        static T Item<T>(string name, float side, bool trigger, string layer = "Default") where T : Item
        {
            GameObject go = Build.Obj(name);
            go.layer = LayerMask.NameToLayer(layer);
            go.Add<SpriteRenderer>().sprite = Build.Blank(name);
            var collider = go.Add<BoxCollider2D>();
            collider.size = new Vector2(side, side);
            collider.isTrigger = trigger;
            return go.Add<T>();
        }

        /// <summary>The chest at the level's end, with the stars the win sequence flies into it.</summary>
        static BigChest BigChest()
        {
            BigChest chest = Item<BigChest>("BigChest", 4, true);
            chest.Stars = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject star = Build.Obj("Star" + (i + 1), chest.transform, -2 + 2 * i, 3);
                star.Add<SpriteRenderer>().sprite = Build.Blank("Star");
                star.SetActive(false);
                chest.Stars[i] = star.transform;
            }
            return chest;
        }

        /// <summary>A mine's blast: a hazard that grows for 0.2 s, then goes.</summary>
        static ParticleSystem Explosion()
        {
            GameObject go = Build.Obj("Explosion");
            go.layer = Layers.DAMAGE_ITEM.Layer;
            var blast = go.Add<CircleCollider2D>();
            blast.isTrigger = true;
            blast.radius = 2.5f;
            go.Add<Explosion>();
            return go.Add<ParticleSystem>();
        }

        /// <summary>
        /// The door across the whole height at a door chunk's first column: its upper and lower
        /// halves are solid from floor to ceiling until a key opens them. The colliders sit on
        /// their own objects, whose x scale Door sets (120 shut, 12 open).
        /// </summary>
        static Door Door()
        {
            GameObject go = Build.Obj("Door");
            var parts = ScriptableObject.CreateInstance<DoorSprites>();
            parts.Sprites = new DoorSprites.Parts[3];
            for (int i = 0; i < 3; i++)
                parts.Sprites[i] = new DoorSprites.Parts { Top = Build.Blank("DoorTop" + i), Bottom = Build.Blank("DoorBottom" + i) };
            Func<string, float, GameObject> part = (name, y) =>
            {
                GameObject p = Build.Obj(name, go.transform, 0, y);
                p.Add<SpriteRenderer>();
                return p;
            };
            Func<string, float, Collider2D> side = (name, y) =>
            {
                GameObject c = Build.Obj(name, go.transform, 0, y);
                c.layer = Layers.GROUND.Layer;
                c.transform.localScale = new Vector3(120, 1, 1);
                var box = c.Add<BoxCollider2D>();
                box.size = new Vector2(4f / 120, Global.CeilY / 2 + 4);
                return box;
            };
            Func<string, ParticleSystem> particles = name => Build.Obj(name, go.transform).Add<ParticleSystem>();
            return go.Add<Door>()
                .Set("doorSprites", parts)
                .Set("upperPart", part("Top", 9))
                .Set("lowerPart", part("Bottom", -9))
                .Set("key", part("DoorKey", 0))
                .Set("star", part("DoorStar", 4))
                .Set("upperCol", side("TopCollider", 11))
                .Set("lowerCol", side("BottomCollider", -11))
                .Set("openParticles", particles("OpenParticles"))
                .Set("openParticles2", particles("OpenParticles2"))
                .Set("starParticles", particles("StarParticles"));
        }

        /// <summary>A floor or ceiling tile 16 units wide from its position, its solid band at height y.</summary>
        static T Border<T>(string name, float y) where T : Border
        {
            GameObject go = Build.Obj(name);
            go.layer = Layers.GROUND.Layer;
            Build.Obj("Sprite", go.transform, 8, y).Add<SpriteRenderer>();
            var band = go.Add<BoxCollider2D>();
            band.size = new Vector2(16, 4);
            band.offset = new Vector2(8, y);
            return go.Add<T>().Set("size", new Vector2(16, 4)).Set("sprites", new[] { Build.Blank(name) });
        }

        static WallPart WallPart()
        {
            GameObject go = Build.Obj("WallPart");
            GameObject mesh = Build.Obj("Mesh", go.transform);
            mesh.Add<MeshRenderer>();
            return go.Add<WallPart>()
                .Set("mesh", mesh)
                .Set("destruction", Build.Obj("Destruction", go.transform).Add<ParticleSystem>())
                .Set("BorderTextures", new Texture[] { new Texture2D(4, 4) })
                .Set("CoreTextures", new Texture[] { new Texture2D(4, 4) });
        }

        /// <summary>Spikes filling the lower (dy -1) or upper (dy 1) part of their cell.</summary>
        static T Spikes<T>(string name, float dy) where T : Spikes
        {
            GameObject go = Build.Obj(name);
            go.layer = Layers.DAMAGE_ITEM.Layer;
            Build.Obj("Mesh", go.transform).Add<MeshRenderer>();
            var box = go.Add<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(3, 2);
            box.offset = new Vector2(0, dy);
            return go.Add<T>().Set("textures", new Texture[] { new Texture2D(4, 4) });
        }

        /// <summary>Two scenery layers: hills tiled along the view, a cloud placed now and then.</summary>
        static LandscapeGroup Landscape()
        {
            GameObject group = Build.Obj("Landscape");
            Action<string, LandscapeElement.ElementType, float, float, float> layer = (name, type, y, width, parallax) =>
            {
                GameObject element = Build.Obj(name, group.transform, 0, y);
                element.layer = Layers.LANDSCAPE.Layer;
                element.Add<SpriteRenderer>().sprite = Build.Blank(name);
                element.Add<BoxCollider2D>().size = new Vector2(width, 10);
                element.Add<Parallax>().Set("parallax", new Vector2(parallax, 1));
                element.Add<LandscapeElement>().Set("type", type);
            };
            layer("Hills", LandscapeElement.ElementType.Tileable, 8, 40, 0.3f);
            layer("Cloud", LandscapeElement.ElementType.Random, 30, 12, 0.1f);
            return group.Add<LandscapeGroup>();
        }
    }
}
