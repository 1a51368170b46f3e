/*
 * Plays a one-shot fusion animation for two creature cards. The cards rise while a dark overlay
 * fades in, then slide together and shrink, then particles, a camera shake and a white flash
 * reveal the result image and texts, which finally leave along with the camera. All steps sit on
 * one DOTween sequence built in StartMix. The global default overshoot is changed twice while the
 * sequence is built, so the Back eases get different bounce strengths.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class MixTransition : MonoBehaviour
    {
        [SerializeField] private Image mixImage;
        [SerializeField] private Image fadeImage;
        [SerializeField] private Text unlockText;
        [SerializeField] private Text minionNameText;
        [SerializeField] private Image flashImage;
        [SerializeField] private ParticleSystem starPs;
        [SerializeField] private ParticleSystem flashPs;

        public void StartMix(CreatureCard left, CreatureCard right)
        {
            // Result image and texts start at zero scale, so they stay invisible until the reveal
            // tweens grow them.
            mixImage.transform.localScale = Vector3.zero;
            unlockText.transform.localScale = Vector3.zero;
            minionNameText.transform.localScale = Vector3.zero;

            // World-space targets: both cards rise to y = 1 and meet at x = 0.
            float targetX = 0f;
            float mixPosition = 1f;

            var sequence = DOTween.Sequence();
            // Tweens created while this global is 4 get a strong Back overshoot. It stays changed
            // after this method returns.
            DOTween.defaultEaseOvershootOrAmplitude = 4;
            // Timeline: the rise and overlay fade start at 0s. The X slide and shrink are inserted
            // at 0.2s and run to 1.7s. The callbacks land at 1.7s, and the shake and flash joined
            // after them also start there.
            sequence.Append(
                    left.transform.DOMoveY(mixPosition, 1.5f).SetEase(Ease.OutBack)
                ).Join(
                    right.transform.DOMoveY(mixPosition, 1.5f).SetEase(Ease.OutBack)
                ).Join(
                    DOTween.To(x => fadeImage.color = Color.Lerp(Color.black * 0, Color.black * 0.5f, x), 0, 1, 1)
                ).Insert(
                    0.2f,
                    left.transform.DOMoveX(targetX, 1.5f).SetEase(Ease.InBack)
                ).Insert(
                    0.2f,
                    left.transform.DOScale(0, 1.5f).SetEase(Ease.InBack)
                ).Insert(
                    0.2f,
                    right.transform.DOMoveX(targetX, 1.5f).SetEase(Ease.InBack)
                ).Insert(
                    0.2f,
                    right.transform.DOScale(0, 1.5f).SetEase(Ease.InBack)
                ).AppendCallback(() =>
                {
                    starPs.Emit(20);
                }).AppendCallback(() =>
                {
                    flashPs.Emit(50);
                }).Join(
                    Camera.main.transform.DOShakePosition(0.5f, 1, 100, 90)
                ).Join(
                    DOTween.To(x => flashImage.color = Color.Lerp(Color.white * 0, Color.white, x), 0, 1, 1.5f)
                ).Append(
                    DOTween.To(x => flashImage.color = Color.Lerp(Color.white, Color.white * 0, x), 0, 1, 2.5f).SetDelay(0.5f)
                ).Join(
                    DOTween.To(x => fadeImage.color = Color.Lerp(Color.black * 0.5f, Color.black * 0, x), 0, 1, 0)
                ).Join(
                    mixImage.transform.DOScale(2, 0.5f).SetEase(Ease.OutBack)
                ).Join(
                    unlockText.transform.DOScale(1, 1.5f).SetEase(Ease.OutExpo)
                ).Join(
                    minionNameText.transform.DOScale(1, 1.0f).SetEase(Ease.OutExpo)
                ).Join(
                    DOTween.To(x => mixImage.color = Color.Lerp(Color.black, Color.white, x), 0, 1, 0.5f)
                );

            // Exit tweens below are created with the milder overshoot of 2.
            DOTween.defaultEaseOvershootOrAmplitude = 2;
            sequence.Append(
                    minionNameText.transform.DOScale(0, 0.5f).SetEase(Ease.OutExpo)
                ).Join(
                    unlockText.transform.DOScale(0, 0.5f).SetEase(Ease.OutExpo)
                ).Join(
                    mixImage.transform.DOMoveY(-10f, 0.6f).SetEase(Ease.InBack)
                ).AppendCallback(() =>
                {
                    // The camera move joined after this callback starts when the image has
                    // finished dropping.
                    mixImage.gameObject.SetActive(false);

                }).Join(
                    Camera.main.transform.DOMoveY(-10f, 0.6f).SetEase(Ease.InOutExpo)
                );
        }
    }
}
