/*
 * The creatures: per creature its metadata, its controller prefab, its thumbnail and tutorial
 * art, registered at the paths CreatureSettings' folders give. Each creature of the mixing rules
 * has an entry here; its prefab builder is a method in its own file under Creatures/.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        struct Entry
        {
            public CreatureMetadata.CameraType Camera;
            public float CameraOffset;
            public Vector2 Size;
            public float Speed;
            public Func<CreatureController> Prefab;
        }

        static readonly Dictionary<string, Entry> All = new Dictionary<string, Entry>
        {
            { "Lizard", new Entry { Camera = CreatureMetadata.CameraType.AutoScroll, CameraOffset = 0.3f, Size = new Vector2(3, 3), Speed = 12, Prefab = Lizard } },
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

        public static void Register()
        {
            CreatureSettings settings = CreatureSettings.Instance;
            foreach (KeyValuePair<string, Entry> creature in All)
            {
                string id = creature.Key;
                var metadata = ScriptableObject.CreateInstance<CreatureMetadata>();
                metadata.name = id + "Metadata";
                metadata.cameraType = creature.Value.Camera;
                metadata.CameraOffset = creature.Value.CameraOffset;
                metadata.size = creature.Value.Size;
                metadata.speed = creature.Value.Speed;
                Engine.RegisterResource(string.Format(settings.CreatureMetadatas.Format, id), metadata);
                Engine.RegisterResource(string.Format(settings.CreatureThumbnails.Format, id), Build.ArtSprite(id + " thumbnail"));
                Engine.RegisterResource(string.Format(settings.CreatureTutorials.Format, id), Build.ArtSprite(id + " tutorial"));
                CreatureController controller = Engine.BuildPrefab(creature.Value.Prefab);
                if (controller != null) Engine.RegisterResource(string.Format(settings.CreatureControllers.Format, id), controller.gameObject);
            }
        }
    }
}
