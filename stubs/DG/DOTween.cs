// Stands in for DG.Tweening (DOTween): the tweens the game starts, advanced each engine frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed;
        internal Func<Action<float>> start;
        Action<float> apply;

        // Returns true when the tween is over (done, killed, or its target destroyed).
        internal bool Step(float dt)
        {
            if (killed) return true;
            if (target is UnityEngine.Object o && !o) return killed = true;
            if (apply == null) apply = start();
            elapsed += dt;
            if (elapsed < duration)
            {
                float t = elapsed / duration;
                apply(ease == Ease.OutQuad ? t * (2 - t) : t);
                return false;
            }
            apply(1f);
            killed = true;
            onComplete?.Invoke();
            return true;
        }
    }

    public sealed class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener To(object target, float duration, Func<Action<float>> start)
        {
            var tw = new Tweener { target = target, duration = duration, start = start };
            tweens.Add(tw);
            Player.OnTick -= Tick;
            Player.OnTick += Tick;
            return tw;
        }

        internal static int Kill(object target)
        {
            int n = 0;
            foreach (var tw in tweens)
                if (!tw.killed && tw.target == target) { tw.killed = true; n++; }
            return n;
        }

        static void Tick()
        {
            foreach (var tw in tweens.ToArray())
            {
                bool over;
                try { over = tw.Step(Time.deltaTime); }
                catch (Exception e) { Debug.LogException(e); over = true; }
                if (over) tweens.Remove(tw);
            }
        }

        internal static float Lerp(float a, float b, float e) => e >= 1f ? b : a + (b - a) * e;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float e) =>
            new Vector3(Lerp(a.x, b.x, e), Lerp(a.y, b.y, e), Lerp(a.z, b.z, e));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target) => DOTween.Kill(target);

        public static Tweener DOMove(this Transform t, Vector3 end, float duration) =>
            DOTween.To(t, duration, () => { var s = t.position; return e => t.position = DOTween.Lerp(s, end, e); });

        public static Tweener DOMoveX(this Transform t, float end, float duration) =>
            DOTween.To(t, duration, () => { float s = t.position.x; return e => { var p = t.position; p.x = DOTween.Lerp(s, end, e); t.position = p; }; });

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) =>
            DOTween.To(t, duration, () => { var s = t.localPosition; return e => t.localPosition = DOTween.Lerp(s, end, e); });

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration) =>
            DOTween.To(t, duration, () => { float s = t.localPosition.x; return e => { var p = t.localPosition; p.x = DOTween.Lerp(s, end, e); t.localPosition = p; }; });

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) =>
            DOTween.To(t, duration, () => { float s = t.localPosition.y; return e => { var p = t.localPosition; p.y = DOTween.Lerp(s, end, e); t.localPosition = p; }; });

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            DOTween.To(t, duration, () => { var s = t.localScale; return e => t.localScale = DOTween.Lerp(s, end, e); });

        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);

        public static Tweener DOAnchorPosY(this RectTransform t, float end, float duration) =>
            DOTween.To(t, duration, () => { float s = t.anchoredPosition.y; return e => { var p = t.anchoredPosition; p.y = DOTween.Lerp(s, end, e); t.anchoredPosition = p; }; });

        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            DOTween.To(g, duration, () => { float s = g.color.a; return e => { var c = g.color; c.a = DOTween.Lerp(s, end, e); g.color = c; }; });
    }
}
