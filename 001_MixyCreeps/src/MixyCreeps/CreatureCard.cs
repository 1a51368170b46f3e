/*
 * Card that shows a creature's thumbnail, filled in as soon as CreatureData is assigned. Unlocked
 * creatures get the unlocked platform sprite and as many star children switched on as their saved
 * star record; locked ones have the thumbnail tinted with silhouetteColor. A null CreatureData
 * leaves the card unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class CreatureCard : MonoBehaviour
    {
        CreatureData creatureData;
        [SerializeField]
        Image thumbNailRenderer;
        [SerializeField]
        Image platformRenderer;
        [SerializeField]
        Sprite spriteUnlocked;
        [SerializeField]
        Transform stars;
        [SerializeField]
        Color silhouetteColor = Color.black;

        #region Properties

        public CreatureData CreatureData
        {
            get { return creatureData; }
            set
            {
                creatureData = value;
                Setup();
            }
        }
        public bool IsUnlocked => DataCenter.LocalData.IsUnlocked(CreatureData);

        public Transform Thumbnail => thumbNailRenderer.transform;

        #endregion

        void Setup()
        {
            if (creatureData != null)
            {
                thumbNailRenderer.sprite = creatureData.Thumbnail.Asset;

                if (IsUnlocked)
                {
                    platformRenderer.sprite = spriteUnlocked;
                    SetStars(DataCenter.LocalData.GetChildStarsRecord(creatureData));

                }
                else
                {
                    thumbNailRenderer.color = silhouetteColor;
                }
            }

        }
        void SetStars(int count)
        {
            // Turns on the first count children of stars in order; count must not exceed the
            // number of children, as GetChild throws for an index out of range.
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    stars.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
    }
}
