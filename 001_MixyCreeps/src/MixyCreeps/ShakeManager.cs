/*
 * Camera shake driven by SHOCK events while enabled. The event's force picks a small, medium or
 * big preset, and each shake tweens its own vertical offset. Update writes the sum of all live
 * offsets onto the main camera's Y, based on this object's Y at Awake, so overlapping shakes add
 * up.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class ShakeManager : MonoBehaviour
    {
        private enum ShakeType
        {
            Small, Medium, Big
        }

        struct ShakeParameters
        {
            public float duration, strength;
            public int vibration;
        }

        /// <summary>
        /// A class, so the tween's setter and the list entry refer to the same object; a struct in
        /// the list would be a copy the tween never updates.
        /// </summary>
        class Amount
        {
            public Vector3 value;

            public float endTime;
        }

        private Dictionary<ShakeType, ShakeParameters> mapping = new Dictionary<ShakeType, ShakeParameters>() {
            { ShakeType.Small,new ShakeParameters(){ duration = .50f, strength =.25f, vibration = 10 } },
            { ShakeType.Medium,new ShakeParameters(){ duration = .50f, strength =1.0f, vibration = 10 } },
            { ShakeType.Big,new ShakeParameters(){ duration = .50f, strength =5f, vibration = 10 } }
        };

        private float basePositionY;

        private List<Amount> shakeAmounts = new List<Amount>();

        private void Awake()
        {
            basePositionY = transform.position.y;
        }

        private void OnEnable()
        {
            EventManager.Instance.AddListener(EventNames.SHOCK, this, OnShake);
        }

        private void OnDisable()
        {
            EventManager.Instance.RemoveListener(EventNames.SHOCK, this);
        }

        private void OnShake(object sender, params object[] args)
        {
            float force = 0f;
            // args[0] must be a boxed float, since unboxing another numeric type throws; with no
            // arguments force is 0, a small shake.
            if (args.Length > 0)
                force = (float)args[0];

            // Force 4.5 or more is big, 3 up to 4.5 medium, anything lower small.
            if (force >= 4.5f)
                DoBigShake();
            else if (force >= 3f)
                DoMediumShake();
            else
                DoSmallShake();
        }

        private void DoBigShake()
        {
            var parameters = mapping[ShakeType.Big];
            DoShake(parameters);
        }

        private void DoMediumShake()
        {
            var parameters = mapping[ShakeType.Medium];
            DoShake(parameters);
        }

        private void DoSmallShake()
        {
            var parameters = mapping[ShakeType.Small];
            DoShake(parameters);
            Debug.Log("Small shake");
        }

        private void DoShake(ShakeParameters parameters)
        {
            var amount = new Amount();
            amount.endTime = Time.time + parameters.duration;

            // Shakes only along Y with the preset strength, 10 vibrations and randomness 90.
            DOTween.Shake(()=> amount.value,x=> amount.value = x,
                parameters.duration, new Vector3(0f, parameters.strength), parameters.vibration, 90f);
            shakeAmounts.Add(amount);
        }

        private void Update()
        {
            float amount = 0f;
            // Walks backwards so RemoveAt skips no entries; with a small and a big shake live, Y =
            // base + small.y + big.y.
            for (int i = shakeAmounts.Count - 1; i >= 0; i--)
            {
                if (shakeAmounts[i].endTime < Time.time)
                    shakeAmounts.RemoveAt(i);
                else
                    amount += shakeAmounts[i].value.y;
            }

            Camera.main.transform.SetY(basePositionY + amount);
        }
    }

}
