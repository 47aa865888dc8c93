// Stand-in for DOTween (DG.Tweening): a small working replacement with the tweens the scripts use
// (DOMove, DOLocalMove, DOLocalMoveX, DOScale, Text.DOFade, SetEase, OnComplete). Tweens are linear
// and advance with the engine stand-in's frames, from one hidden object's Update.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only three eases exist in this stub; DOTween defines many more.
    /// </summary>
    public enum Ease { Unset, Linear, InFlash }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal double elapsed;
        internal bool started;
        internal Ease ease;
        internal TweenCallback onComplete;

        internal abstract void Begin();

        internal abstract void Apply(float t);
    }

    public abstract class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject runner;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]") { hideFlags = HideFlags.HideInHierarchy };
                runner.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        // A tween whose target was destroyed is dropped without its callback.
        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.target == null) { tweens.Remove(t); continue; }
                if (!t.started) { t.started = true; t.Begin(); }
                t.elapsed += dt;
                bool done = t.elapsed >= t.duration - 1e-6;
                t.Apply(done ? 1 : (float)(t.elapsed / t.duration));
                if (!done) continue;
                tweens.Remove(t);
                try { t.onComplete?.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is stored, but Apply never reads it, so motion stays linear; in DOTween the
        /// chosen ease shapes the curve.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static TweenerCore<Vector3, Vector3, VectorOptions> Move(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, get, set, end, (a, b, t) => a + (b - a) * t));

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration) =>
            Move(target, () => target.position, v => target.position = v, endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Move(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        // Only x moves.
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration) =>
            Move(target, () => target.localPosition, v => { var p = target.localPosition; p.x = v.x; target.localPosition = p; },
                new Vector3(endValue, 0, 0), duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
            Move(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        // Only the alpha changes.
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration) =>
            DOTween.Add(new TweenerCore<Color, Color, ColorOptions>(target, duration, () => target.color,
                c => { var k = target.color; k.a = c.a; target.color = k; }, new Color(0, 0, 0, endValue),
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t)));
    }
}

namespace DG.Tweening.Core
{
    // Tweens a value from where it is when the tween starts to endValue.
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly Func<T1> getter;
        readonly Action<T1> setter;
        readonly Func<T1, T2, float, T1> lerp;
        readonly T2 endValue;
        T1 startValue;

        internal TweenerCore(UnityEngine.Object target, float duration, Func<T1> getter, Action<T1> setter, T2 endValue, Func<T1, T2, float, T1> lerp)
        {
            this.target = target;
            this.duration = duration;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
        }

        internal override void Begin() => startValue = getter();

        internal override void Apply(float t) => setter(lerp(startValue, endValue, t));
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }

    public struct ColorOptions { }
}
