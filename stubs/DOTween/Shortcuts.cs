// Stand-in for DOTween's shortcut extensions: the DO* tweens of a Transform, a RectTransform and a UI
// Graphic that the game starts, and DOKill/DOComplete of the tweens on a Transform. Each tween
// remembers its target; it is killed silently once the target is destroyed.
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public static class Shortcuts
    {
        static readonly System.Random random = new System.Random(1);

        /// <summary>Every caller passes snapping false: the moves here never round to whole units.</summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Values(t, duration, () => t.position, v => t.position = v, endValue);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, duration, () => t.position, v => t.position = v, 0, endValue);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, duration, () => t.position, v => t.position = v, 1, endValue);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return Values(t, duration, () => t.localPosition, v => t.localPosition = v, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return Axis(t, duration, () => t.localPosition, v => t.localPosition = v, 1, endValue);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Values(t, duration, () => t.localScale, v => t.localScale = v, endValue);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return Axis(t, duration, () => t.localScale, v => t.localScale = v, 1, endValue);
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration)
        {
            return Axis(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, 0, endValue);
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration)
        {
            return Axis(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, 1, endValue);
        }

        /// <summary>World Euler angles; Fast turns each angle the short way unless the tween is relative.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(t, duration, tw =>
            {
                Vector3 from = t.eulerAngles;
                Vector3 change = tw.isRelative ? endValue : new Vector3(Shortest(endValue.x - from.x), Shortest(endValue.y - from.y), Shortest(endValue.z - from.z));
                return p => t.eulerAngles = from + change * p;
            });
        }

        public static Tweener DORotateQuaternion(this Transform t, Quaternion endValue, float duration)
        {
            return new Tweener(t, duration, tw =>
            {
                Quaternion from = t.rotation;
                return p => t.rotation = Quaternion.Slerp(from, endValue, p);
            });
        }

        /// <summary>The scale springs toward start+punch and back, vibrato swings (each elasticity times as far past the start), ending at the start.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int swings = Math.Max(1, vibrato);
            var path = new Vector3[swings + 2];
            for (int i = 1; i <= swings; i++)
                path[i] = punch * ((swings - i + 1f) / swings) * (i % 2 == 1 ? 1f : -elasticity);
            return Path(t, duration, () => t.localScale, v => t.localScale = v, path);
        }

        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness)
        {
            return Path(t, duration, () => t.position, v => t.position = v, ShakePath(duration, new Vector3(strength, strength, 0f), vibrato, randomness));
        }

        /// <summary>Moves to endValue while hopping numJumps parabolas of jumpPower height.</summary>
        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            return new Tweener(t, duration, tw =>
            {
                Vector3 from = t.position, to = tw.isRelative ? from + endValue : endValue;
                int jumps = Math.Max(1, numJumps);
                return p =>
                {
                    float hop = p * jumps - MathF.Floor(p * jumps);
                    Vector3 v = from + (to - from) * p;
                    v.y += jumpPower * 4f * hop * (1f - hop);
                    t.position = v;
                };
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Values(target, duration, () => new Vector3(target.color.a, 0f, 0f), v =>
            {
                Color c = target.color;
                c.a = v.x;
                target.color = c;
            }, new Vector3(endValue, 0f, 0f));
        }

        /// <summary>Kills the tweens on the target (completing them first if complete); returns how many.</summary>
        public static int DOKill(this Transform target, bool complete)
        {
            Tween[] found = TweenManager.OnTarget(target);
            foreach (Tween t in found)
            {
                if (complete) t.CompleteNow(false);
                if (t.active) t.KillNow();
            }
            return found.Length;
        }

        /// <summary>Completes the tweens on the target (a Sequence's callbacks fire only withCallbacks).</summary>
        public static int DOComplete(this Transform target, bool withCallbacks)
        {
            Tween[] found = TweenManager.OnTarget(target);
            foreach (Tween t in found) t.CompleteNow(withCallbacks);
            return found.Length;
        }

        /// <summary>From the value read at the start to endValue (added to it when relative).</summary>
        internal static Tweener Values(Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue)
        {
            return new Tweener(target, duration, tw =>
            {
                Vector3 from = get(), to = tw.isRelative ? from + endValue : endValue;
                return p => set(from + (to - from) * p);
            });
        }

        /// <summary>One axis (0 x, 1 y) of a vector; the other axes keep their current values.</summary>
        static Tweener Axis(Object target, float duration, Func<Vector3> get, Action<Vector3> set, int axis, float endValue)
        {
            return Values(target, duration, () => new Vector3(axis == 0 ? get().x : get().y, 0f, 0f), v =>
            {
                Vector3 current = get();
                if (axis == 0) current.x = v.x;
                else current.y = v.x;
                set(current);
            }, new Vector3(endValue, 0f, 0f));
        }

        /// <summary>The start value plus offsets along a path of evenly timed points (the first and last are zero).</summary>
        internal static Tweener Path(Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3[] path)
        {
            return new Tweener(target, duration, tw =>
            {
                Vector3 from = get();
                return p =>
                {
                    float f = Math.Clamp(p, 0f, 1f) * (path.Length - 1);
                    int i = Math.Min((int)f, path.Length - 2);
                    set(from + path[i] + (path[i + 1] - path[i]) * (f - i));
                };
            });
        }

        /// <summary>
        /// Offsets in the x-y plane, vibrato a second, fading to zero: each turns about 180 degrees
        /// from the last, give or take up to randomness degrees.
        /// </summary>
        internal static Vector3[] ShakePath(float duration, Vector3 strength, int vibrato, float randomness)
        {
            int n = Math.Max(2, (int)MathF.Round(vibrato * duration));
            var path = new Vector3[n + 1];
            double angle = random.NextDouble() * 2 * Math.PI;
            for (int i = 1; i < n; i++)
            {
                float fade = 1f - (float)i / n;
                path[i] = new Vector3((float)Math.Cos(angle) * strength.x, (float)Math.Sin(angle) * strength.y, 0f) * fade;
                angle += Math.PI + (random.NextDouble() * 2 - 1) * randomness * Math.PI / 180;
            }
            return path;
        }

        static float Shortest(float degrees)
        {
            degrees %= 360f;
            return degrees > 180f ? degrees - 360f : degrees < -180f ? degrees + 360f : degrees;
        }
    }
}
