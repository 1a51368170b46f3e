/*
 * Shrinks a button to zero when it stops being interactable and pops it back with an overshoot
 * when it becomes interactable again, checking the state every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace MixyCreeps
{
    public class HideButtonWhenNotInteractable : MonoBehaviour
    {
        private Button button;
        private bool lastState = false;
        private Vector3 startScale;

        void Start()
        {
            button = GetComponent<Button>();
            startScale = button.transform.localScale;
            // Starts hidden with lastState false, so a button that is already interactable pops in
            // on the first Update.
            button.transform.localScale = Vector3.zero;
        }

        void Update()
        {
            if (button.interactable != lastState)
            {
                lastState = button.interactable;

                if (!button.interactable)
                {
                    button.transform.DOScale(0, .25f);
                }
                else
                {
                    button.transform.DOScale(startScale, .5f).SetEase(Ease.OutBack);
                }
            }
        }
    }
}
