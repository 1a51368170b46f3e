/*
 * Shows the first score stars and pops each from zero scale with an overshooting ease, delayed 0.5
 * s per index. Score 2 with three stars reveals stars 0 and 1 at 0 s and 0.5 s, and star 2 stays
 * hidden.
 */
using DG.Tweening;
using UnityEngine;

namespace MixyCreeps
{
    public class StarDisplay : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] stars;

        public void SetStarScore(int score)
        {
            int index = 0;
            foreach(GameObject star in stars)
            {
                star.SetActive(index < score);
                if (star.activeSelf)
                {
                    star.transform.localScale = Vector3.zero;
                    star.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack, 5.0f).SetDelay(index*0.5f);

                }
                index++;
            }
        }
    }
}
