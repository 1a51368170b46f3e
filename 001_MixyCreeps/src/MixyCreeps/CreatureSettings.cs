/*
 * A singleton settings asset loaded from Resources under the name CreatureSettings. It names the
 * resource folders whose formats build per-id asset paths for creatures and essences, the mixing
 * rules JSON read by CreatureDatabase, and the card prefabs.
 */
using UnityEngine;

namespace MixyCreeps
{
    [CreateAssetMenu(fileName = "CreatureSettings", menuName = "ScriptableObjects/CreatureSettings")]
    public class CreatureSettings : ScriptableObject
    {
        private static CreatureSettings instance;

        [Header("Folders")]
        public ResourceFolder CreatureControllers;
        public ResourceFolder CreatureThumbnails;
        public ResourceFolder CreatureTutorials;
        public ResourceFolder CreatureMetadatas;
        public ResourceFolder EssenceDraggable;
        public ResourceFolder EssenceIcons;

        [Header("JSON")]
        public TextAsset MixingRules;

        [Header("Prefabs")]
        public CreatureCard CreatureCard;
        public ParentCard ParentCard;

        public static CreatureSettings Instance
        {
            get
            {
                // Loaded on first access and cached. If the asset is absent, instance stays null
                // and every later access tries again.
                if (instance == null)
                {
                    instance = Resources.Load<CreatureSettings>("CreatureSettings");
                }

                return instance;
            }
        }

        private void OnValidate()
        {
        }
    }
}
