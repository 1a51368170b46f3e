/*
 * On Start, runs a splash fade on this object's Image. After a 0.5 s wait it fades in over 0.5 s,
 * holds 2 s, then fades out over 0.5 s, about 3.5 s in all. At the end it posts GOTO with
 * SceneGroup.mix_select.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class FadeInOut : MonoBehaviour
    {
        void Start()
        {
            Image imageFade = GetComponent<Image>();
            // Alpha is forced to 0 while keeping the RGB, so the first tween fades in from clear.
            imageFade.color = new Color(imageFade.color.r, imageFade.color.g, imageFade.color.b, 0);
            Sequence sequence = DOTween.Sequence();
            sequence.Append(imageFade.DOFade(1, 0.5f).SetEase(Ease.Linear).SetDelay(0.5f));
            sequence.Append(imageFade.DOFade(0, 0.5f).SetEase(Ease.Linear).SetDelay(2f));
            // Set before the tween starts, so the scene reached by GOTO sees the Default panel
            // target.
            Global.Goto = Global.Panel.Default;
            sequence.OnComplete(() =>
            {

                EventManager.Instance.PostNotification(EventNames.GOTO, this, SceneGroup.mix_select);
            });
            sequence.Play();
        }
    }
}
