/*
 * The creatures: per creature its metadata, its controller prefab, its thumbnail and tutorial
 * art, registered at the paths CreatureSettings' folders give. Each creature of the mixing rules
 * has an entry here; its prefab builder is a method in its own file under Creatures/. A builder
 * runs as a prefab build: every object it makes belongs to no scene, the effect prefabs it makes
 * apart from the creature's tree (no parent) too.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        /// <summary>
        /// Holds the values Register copies onto each creature's metadata, plus the builder that
        /// makes its controller prefab.
        /// </summary>
        struct Entry
        {
            /// <summary>
            /// Copied to metadata.cameraType. Most entries use AutoScroll; only Mammoth,
            /// HornRocket, CuckooClock and Origami use Follow.
            /// </summary>
            public CreatureMetadata.CameraType Camera;
            /// <summary>
            /// Copied to metadata.CameraOffset. It is 0.3 for most entries, 0.4 for PaperDragon,
            /// and 0.5 for Wanyudo and Mecha.
            /// </summary>
            public float CameraOffset;
            /// <summary>
            /// Copied to metadata.size as width and height. In several entries it matches the
            /// builder's main collider: Astronaut's 2 by 3 box and Balloon's 3 by 4 box are the
            /// same sizes here.
            /// </summary>
            public Vector2 Size;
            /// <summary>
            /// Copied to metadata.speed. The values run from 4 (Mecha) to 12 (Lizard).
            /// </summary>
            public float Speed;
            /// <summary>
            /// The method group of the same name in this partial class, converted to a Func.
            /// Register passes it to Engine.BuildPrefab, so each builder runs once per Register
            /// call.
            /// </summary>
            public Func<CreatureController> Prefab;
        }

        /// <summary>
        /// Keyed by creature id, and the id is reused for the metadata name and every resource
        /// path. The collection initializer calls Add, so a repeated id throws when the class is
        /// first initialised. Each creature in the mixing rules needs an entry here, or nothing is
        /// registered under its id.
        /// </summary>
        static readonly Dictionary<string, Entry> All = new Dictionary<string, Entry>
        {
            { "Lizard", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(3, 3), Speed = 12, Prefab = Lizard } },
            { "Mammoth", new Entry { Camera = CreatureMetadata.CameraType.Follow, CameraOffset = 0.3f, Size = new Vector2(6, 5), Speed = 10, Prefab = Mammoth } },
            { "AncientGod", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(10, 28), Speed = 8, Prefab = AncientGod } },
            { "WoodenStatue", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(3, 5), Speed = 8, Prefab = WoodenStatue } },
            { "CuteRex", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(3, 3), Speed = 10, Prefab = CuteRex } },
            { "Nautilus", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(4, 4), Speed = 6, Prefab = Nautilus } },
            { "Astronaut", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(2, 3), Speed = 10, Prefab = Astronaut } },
            { "WheelwayRider", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(3, 7), Speed = 6, Prefab = WheelwayRider } },
            { "HornRocket", new Entry { Camera = CreatureMetadata.CameraType.Follow, CameraOffset = 0.3f, Size = new Vector2(4, 2), Speed = 10, Prefab = HornRocket } },
            { "UFO", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(4, 2), Speed = 10, Prefab = UFO } },
            { "CoinEater", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(3, 3), Speed = 10, Prefab = CoinEater } },
            { "GlassDonut", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(4, 4), Speed = 8, Prefab = GlassDonut } },
            { "ToyHorse", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(5, 5), Speed = 6, Prefab = ToyHorse } },
            { "PizzaCat", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(4, 3), Speed = 8, Prefab = PizzaCat } },
            { "PaperDragon", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.4f, Size = new Vector2(3, 3), Speed = 8, Prefab = PaperDragon } },
            { "OtakuGirl", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(2, 5), Speed = 8, Prefab = OtakuGirl } },
            { "CarnivorousPlant", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(3, 3), Speed = 6, Prefab = CarnivorousPlant } },
            { "SpaceWarrior", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(2, 4), Speed = 8, Prefab = SpaceWarrior } },
            { "Skateboarder", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(5, 6), Speed = 6, Prefab = Skateboarder } },
            { "Wanyudo", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.5f, Size = new Vector2(5, 5), Speed = 6, Prefab = Wanyudo } },
            { "Mecha", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.5f, Size = new Vector2(6, 6), Speed = 4, Prefab = Mecha } },
            { "FlappyHorn", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(3, 2.5f), Speed = 10, Prefab = FlappyHorn } },
            { "Pterodactyl", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(4, 2), Speed = 10, Prefab = Pterodactyl } },
            { "CuckooClock", new Entry { Camera = CreatureMetadata.CameraType.Follow, CameraOffset = 0.3f, Size = new Vector2(2, 2), Speed = 10, Prefab = CuckooClock } },
            { "Ostrich", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(3, 4), Speed = 10, Prefab = Ostrich } },
            { "ChickMinion", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(2, 2), Speed = 10, Prefab = ChickMinion } },
            { "RubberChicken", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(3, 3), Speed = 10, Prefab = RubberChicken } },
            { "Origami", new Entry { Camera = CreatureMetadata.CameraType.Follow, CameraOffset = 0.3f, Size = new Vector2(3, 2), Speed = 10, Prefab = Origami } },
            { "Balloon", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(3, 4), Speed = 8, Prefab = Balloon } },
            { "Puppet", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(3, 5), Speed = 8, Prefab = Puppet } },
            { "SportCar", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(6, 4), Speed = 8, Prefab = SportCar } },
            { "MutantVine", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(2, 6), Speed = 5, Prefab = MutantVine } },
        };

        /// <summary>
        /// Registers four resources for each creature: metadata, thumbnail, tutorial art and
        /// controller prefab. Entries don't depend on each other, so the dictionary's enumeration
        /// order doesn't affect what gets registered. CreatureSettings.Instance must already exist,
        /// because its folder formats give every path.
        /// </summary>
        public static void Register()
        {
            // Read once before the loop; each of its four ResourceFolder Formats takes the id as
            // {0}.
            CreatureSettings settings = CreatureSettings.Instance;
            foreach (KeyValuePair<string, Entry> creature in All)
            {
                string id = creature.Key;
                // A fresh in-memory instance per creature, built from the entry rather than loaded
                // from an asset.
                var metadata = ScriptableObject.CreateInstance<CreatureMetadata>();
                // For example, "Lizard" gives the name "LizardMetadata".
                metadata.name = id + "Metadata";
                metadata.cameraType = creature.Value.Camera;
                metadata.CameraOffset = creature.Value.CameraOffset;
                metadata.size = creature.Value.Size;
                metadata.speed = creature.Value.Speed;
                // The path is the metadata folder's Format with the id substituted for {0}.
                Engine.RegisterResource(string.Format(settings.CreatureMetadatas.Format, id), metadata);
                // With a Format such as "Creatures/Thumbnails/{0}", "Lizard" is registered at
                // "Creatures/Thumbnails/Lizard", and the sprite is made under the name "Lizard
                // thumbnail".
                Engine.RegisterResource(string.Format(settings.CreatureThumbnails.Format, id), Build.ArtSprite(id + " thumbnail"));
                // Same pattern as the thumbnail, using the tutorial folder's Format and the name
                // id + " tutorial".
                Engine.RegisterResource(string.Format(settings.CreatureTutorials.Format, id), Build.ArtSprite(id + " tutorial"));
                // Runs the entry's builder as a prefab build, so the objects it makes belong to no
                // scene.
                CreatureController controller = Engine.BuildPrefab(creature.Value.Prefab);
                // Registers the GameObject the returned controller sits on, not the component
                // itself.
                Engine.RegisterResource(string.Format(settings.CreatureControllers.Format, id), controller.gameObject);
            }
        }
    }
}
