/*
 * Base for panels that show the two parents combined into a creature: ShowCreature spawns both
 * parent icons under the left and right recipe anchors and fades them and the text group in, and
 * Hide fades them out and destroys the icons afterwards. Subclasses must fill fadingGroup, as
 * LockedCreatureDescription does in Awake, before either method runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public abstract class CreatureDescription : MonoBehaviour
    {
        private const float FadeInDuration = 0.5f;
        private const float FadeOutDuration = 0.3f;

        [SerializeField]
        private Transform recipeLeft;
        [SerializeField]
        private Transform recipeRight;

        protected Image recipeLeftIcon;
        protected Image recipeRightIcon;
        protected Text[] fadingGroup;

        public virtual void ShowCreature(CreatureData creature)
        {
            Couple parents = CreatureDatabase.GetParents(creature);

            // Spawn recipe icons
            recipeLeftIcon = CreateIcon(recipeLeft, parents.Parent1);
            recipeRightIcon = CreateIcon(recipeRight, parents.Parent2);

            // Fade in texts
            foreach(var text in fadingGroup)
            {
                text.DOFade(1f, FadeInDuration).SetEase(Ease.OutExpo);
            }
        }

        public virtual void Hide()
        {
            // Icons are copied to locals so each completion callback destroys the icon it faded,
            // even if ShowCreature replaces the fields before the fade ends.
            Image leftIcon = recipeLeftIcon;
            Image rightIcon = recipeRightIcon;

            if (leftIcon != null)
            {
                leftIcon.DOFade(0f, FadeOutDuration).SetEase(Ease.OutExpo).
                    OnComplete(() =>
                    {
                        Destroy(leftIcon.gameObject);
                    });
            }

            if (rightIcon != null)
            {
                rightIcon.DOFade(0f, FadeOutDuration).SetEase(Ease.OutExpo).
                    OnComplete(() =>
                    {
                        Destroy(rightIcon.gameObject);
                    });
            }

            // Fade out texts
            foreach (var text in fadingGroup)
            {
                text.DOFade(0f, FadeOutDuration).SetEase(Ease.OutExpo);
            }
        }

        private Image CreateIcon(Transform parent, string parentName)
        {
            Image icon = Instantiate(CreatureDatabase.GetParentDataFromName(parentName).Icon.Asset).GetComponent<Image>();
            icon.transform.SetParent(parent, false);

            // Starts fully transparent so the fade runs from alpha 0 to 1.
            icon.color = new Color(1f, 1f, 1f, 0f);
            icon.DOFade(1f, FadeInDuration).SetEase(Ease.OutExpo);
            icon.DOFade(1f, FadeInDuration).SetEase(Ease.OutExpo);

            return icon;
        }
    }
}
