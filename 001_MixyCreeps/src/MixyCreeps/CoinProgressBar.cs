/*
 * Mirrors the Slider on the same object into a Text label whenever OnChanged is called, which must
 * come after Awake has fetched the slider.
 */
using Altator.MessageSystem;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class CoinProgressBar : MonoBehaviour
    {
        [SerializeField]
        private Text valueDisplay;

        private Slider slider;

        private void Awake()
        {
            slider = GetComponent<Slider>();
        }

        public void OnChanged()
        {
            // Concatenating with the empty string formats the float with its default ToString.
            valueDisplay.text = string.Empty + slider.value;
        }
    }
}
