/*
 * Creature description that fills localized name and title texts keyed by the creature's Id, uses
 * those two texts as its fading group, and insets both recipe icons by iconPadding.
 */
using I2.Loc;

using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class UnlockedCreatureDescription : CreatureDescription
    { 
        [SerializeField]
        private Text nameText;
         
        [SerializeField]
        private Text titleText;
         
        [SerializeField]
        private float iconPadding = 20;

        private void Awake()
        {
            this.fadingGroup = new Text[] { nameText, titleText };
        }
         
        public override void ShowCreature(CreatureData creature)
        {
            // Keys take the form Characters/<Id>_name and Characters/<Id>_title.
            nameText.text = ScriptLocalization.Get("Characters/" + creature.Id + "_name");
            titleText.text = ScriptLocalization.Get("Characters/" + creature.Id + "_title");

            base.ShowCreature(creature);
            RectTransform leftTransform = (RectTransform) recipeLeftIcon.transform;
            RectTransform rightTransform = (RectTransform) recipeRightIcon.transform;

            // Applied after the base call, so these offsets replace any the base set; with padding
            // 20 each icon sits 20 units inside its anchors on every side.
            leftTransform.offsetMin = new Vector2(iconPadding, iconPadding);
            leftTransform.offsetMax = new Vector2(-iconPadding, -iconPadding);
            rightTransform.offsetMin = new Vector2(iconPadding, iconPadding);
            rightTransform.offsetMax = new Vector2(-iconPadding, -iconPadding);
        }
    }
}
