// Stand-in for the DOTween tweening library (DG.Tweening): the shortcuts the game's scripts call,
// run for real on the engine stand-in's frames. A value eases from start to end over the duration,
// a shake moves around its start and returns to it; a tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, Linear, OutCubic }

    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Ease ease;
        internal bool unscaled, running = true;
        internal TweenCallback onComplete;
        internal Action<float> apply;

        public void Kill(bool complete = false)
        {
            if (complete) Complete();
            running = false;
        }

        public void Complete()
        {
            if (!running) return;
            running = false;
            apply(1f);
            if (onComplete != null) onComplete();
        }

        public bool IsPlaying() { return running; }

        internal float Eased(float t)
        {
            if (ease == Ease.Linear) return t;
            return ease == Ease.OutCubic ? 1f - (1f - t) * (1f - t) * (1f - t) : 1f - (1f - t) * (1f - t);
        }
    }

    public sealed class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener To(UnityEngine.Object target, float duration, Action<float> apply)
        {
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static void Tick()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.running) continue;
                if (!tween.target) { tween.running = false; continue; }
                tween.elapsed += tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                if (tween.elapsed < tween.duration)
                {
                    try { tween.apply(tween.elapsed / tween.duration); }
                    catch (Exception e) { tween.running = false; Engine.Report(e); }
                    continue;
                }
                try { tween.Complete(); }
                catch (Exception e) { Engine.Report(e); }
            }
            tweens.RemoveAll(t => !t.running);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Eased(UnityEngine.Object target, float duration, Action<float> apply)
        {
            Tweener tween = null;
            tween = DOTween.To(target, duration, t => apply(tween.Eased(t)));
            return tween;
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        static Color Lerp(Color a, Color b, float t) { return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }

        static Vector3 Shake(Vector3 start, Vector3 strength, bool fadeOut, float t)
        {
            if (t >= 1f) return start;
            Vector3 offset = new Vector3(UnityEngine.Random.Range(-1f, 1f) * strength.x, UnityEngine.Random.Range(-1f, 1f) * strength.y, UnityEngine.Random.Range(-1f, 1f) * strength.z);
            return start + offset * (fadeOut ? 1f - t : 1f);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return Eased(target, duration, t => target.position = Lerp(start, endValue, t));
        }

        /// <summary>
        /// Unlike DOTween, which shapes a shake from vibrato and randomness, this stub ignores
        /// those two and snapping: every frame it draws a fresh random offset of up to strength on
        /// each axis, scaled by 1 - t when fadeOut is set.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = target.localPosition;
            return DOTween.To(target, duration, t => target.localPosition = Shake(start, strength, fadeOut, t));
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return target.DOShakePosition(duration, Vector3.one * strength, vibrato, randomness, snapping, fadeOut);
        }

        /// <summary>
        /// Here too, vibrato and randomness are ignored, unlike DOTween.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Vector3 start = target.localScale;
            return DOTween.To(target, duration, t => target.localScale = Shake(start, Vector3.one * strength, fadeOut, t));
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color start = target.color;
            return Eased(target, duration, t => target.color = Lerp(start, endValue, t));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            Color start = target.color;
            return Eased(target, duration, t => target.color = new Color(start.r, start.g, start.b, start.a + (endValue - start.a) * t));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float start = target.fillAmount;
            return Eased(target, duration, t => target.fillAmount = start + (endValue - start) * t);
        }
    }
}
