/*
 * Coin counter label whose shown number can lag behind the stored total. A ValueAccumulator reads
 * and writes displayedValue; Update advances it by frame time and prints the result. Coin
 * animations add per-coin increments, while purchases and final syncs feed the stored total as an
 * absolute value; SynchronizeImmediate drops pending accumulation and jumps straight to the total.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;

using Altator.MessageSystem;

using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class TotalCoinDisplay : MonoBehaviour
    {
        [SerializeField]
        private Text display;

        private int displayedValue;
        private ValueAccumulator valueAcumulator;

        private void Awake()
        {
            // The setter truncates the accumulator's value to int.
            valueAcumulator = new ValueAccumulator(() => displayedValue, x => displayedValue = (int) x);
            // The Text on this object replaces whatever was assigned in the inspector.
            display = GetComponent<Text>();
            displayedValue = DataCenter.LocalData.TotalCoins;
        }

        private void Update()
        {
            valueAcumulator.Update(Time.deltaTime);
            display.text = displayedValue.ToString();
        }

        private void OnEnable()
        {
            EventManager.Instance.AddListener("BUY_ESSENCE", this, OnBuyEssence);
        }

        private void OnDisable()
        {
            EventManager.Instance.RemoveListener("BUY_ESSENCE", this);
        }

        private void OnBuyEssence(object sender, params object[] args)
        {
            SynchronizeValue();
        }

        public void SynchronizeValue()
        {
            this.valueAcumulator.AddAbsoluteValue(DataCenter.LocalData.TotalCoins, 0.5f, true);
        }

        public void SynchronizeImmediate()
        {
            this.valueAcumulator.ClearAccumulators();
            displayedValue = DataCenter.LocalData.TotalCoins;
        }

        public void IncrementDisplayedValue(int value)
        {
            valueAcumulator.AddRelativeValue(value, 0.1f, true);
        }
    }
}
