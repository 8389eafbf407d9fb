// Stand-in for DOTween (DG.Tweening): a small tween engine written from the scripts' calls.
// Tweens run on the engine's frame loop (UnityEngine.Engine.Frame) with Time.deltaTime: ease, paths as
// straight segments, shakes; OnComplete; Kill, Complete, Restart, IsPlaying, DOTween.Kill(target).
// A tween whose target object was destroyed stops silently.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutExpo, InOutExpo, OutElastic, InOutElastic }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        public object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool started, killed;
        internal TweenCallback onComplete;
        Func<Action<float>> begin;   // called when the tween starts: reads the start value, returns the setter for an eased 0..1
        Action<float> apply;

        internal Tween(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target; this.duration = duration; this.begin = begin;
            DOTween.Add(this);
        }

        internal bool TargetGone { get { var o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; } }

        void Start()
        {
            if (started) return;
            started = true;
            apply = begin();
        }

        // Advances by dt seconds; finishes the tween at its end.
        internal void Step(float dt)
        {
            if (killed) return;
            if (TargetGone) { killed = true; return; }
            Start();
            elapsed += dt;
            if (duration <= 0f || elapsed >= duration) { Finish(); return; }
            apply(Eval(ease, elapsed / duration));
        }

        void Finish()
        {
            apply(1f);
            killed = true;
            if (onComplete != null) onComplete();
        }

        internal void DoComplete()
        {
            if (killed) return;
            if (TargetGone) { killed = true; return; }
            Start();
            Finish();
        }

        internal void DoRestart()
        {
            if (killed) return;
            elapsed = 0f;
            if (started) apply(Eval(ease, 0f));
        }

        // Plain approximations of the named eases; p in 0..1.
        internal static float Eval(Ease e, float p)
        {
            const double TwoPi = Math.PI * 2;
            switch (e)
            {
                case Ease.Linear: return p;
                case Ease.OutQuad: return p * (2f - p);
                case Ease.OutExpo: return p >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * p);
                case Ease.InOutExpo:
                    if (p <= 0f || p >= 1f) return p <= 0f ? 0f : 1f;
                    return p < 0.5f ? (float)Math.Pow(2, 20 * p - 10) / 2f : (2f - (float)Math.Pow(2, -20 * p + 10)) / 2f;
                case Ease.OutElastic:
                    if (p <= 0f || p >= 1f) return p <= 0f ? 0f : 1f;
                    return (float)(Math.Pow(2, -10 * p) * Math.Sin((p * 10 - 0.75) * TwoPi / 3) + 1);
                case Ease.InOutElastic:
                    return p < 0.5f ? (1f - Eval(Ease.OutElastic, 1f - 2f * p)) / 2f : (1f + Eval(Ease.OutElastic, 2f * p - 1f)) / 2f;
            }
            return p;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Func<Action<float>> begin) : base(target, duration, begin) { }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            Engine.Frame -= Update;   // exactly one subscription, also after Engine.Reset cleared the event
            Engine.Frame += Update;
            tweens.Add(t);
        }

        // Once a frame: tweens added while this runs start on the next frame.
        static void Update()
        {
            var now = tweens.ToArray();
            foreach (var t in now)
            {
                try { t.Step(Time.deltaTime); }
                catch (Exception e) { Debug.LogException(e); t.killed = true; }
            }
            tweens.RemoveAll(t => t.killed);
        }

        // Kills every tween whose target is targetOrId; returns how many.
        public static int Kill(object targetOrId)
        {
            int n = 0;
            foreach (var t in tweens)
                if (!t.killed && Equals(t.target, targetOrId)) { t.killed = true; n++; }
            return n;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t) { if (t != null) t.killed = true; }
        public static void Complete(this Tween t) { if (t != null) t.DoComplete(); }
        public static bool IsPlaying(this Tween t) { return t != null && !t.killed; }
        // Back to the start values, then plays again from there.
        public static void Restart(this Tween t) { if (t != null) t.DoRestart(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener V3(UnityEngine.Object target, float d, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            return new Tweener(target, d, () => { Vector3 s = get(), e = end(s); return p => set(Vector3.LerpUnclamped(s, e, p)); });
        }

        static float Lerp(float a, float b, float p) { return a + (b - a) * p; }

        static Tweener Col(UnityEngine.Object target, float d, Func<Color> get, Action<Color> set, Color end)
        {
            return new Tweener(target, d, () =>
            {
                Color s = get();
                return p => set(new Color(Lerp(s.r, end.r, p), Lerp(s.g, end.g, p), Lerp(s.b, end.b, p), Lerp(s.a, end.a, p)));
            });
        }

        /// <summary>
        /// snapping is ignored by these shortcuts, so values are never rounded to whole numbers;
        /// DOTween rounds them when snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        { return V3(t, duration, () => t.position, v => t.position = v, s => endValue); }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        { return V3(t, duration, () => t.position, v => { var c = t.position; c.y = v.y; t.position = c; }, s => new Vector3(s.x, endValue, s.z)); }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        { return V3(t, duration, () => t.localPosition, v => t.localPosition = v, s => endValue); }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        { return V3(t, duration, () => t.localPosition, v => { var c = t.localPosition; c.x = v.x; t.localPosition = c; }, s => new Vector3(endValue, s.y, s.z)); }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        { return V3(t, duration, () => t.localScale, v => t.localScale = v, s => endValue); }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        { return DOScale(t, Vector3.one * endValue, duration); }

        // Fast: each Euler angle takes the short way round; FastBeyond360: the full difference.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Func<float, float, float> wrap = (s, e) => { float d = (e - s) % 360f; if (d > 180f) d -= 360f; if (d < -180f) d += 360f; return s + d; };
            return V3(t, duration, () => t.eulerAngles, v => t.eulerAngles = v,
                s => mode == RotateMode.FastBeyond360 ? endValue : new Vector3(wrap(s.x, endValue.x), wrap(s.y, endValue.y), wrap(s.z, endValue.z)));
        }

        // Moves through the waypoints from the current position along straight segments at even speed.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are ignored here, so a CatmullRom path
            // still runs as straight segments, whereas DOTween draws a curve through the
            // waypoints.
            Vector3[] wps = (Vector3[])path.Clone();
            return new Tweener(t, duration, () =>
            {
                var pts = new List<Vector3> { t.position };
                pts.AddRange(wps);
                var cum = new float[pts.Count];
                for (int i = 1; i < pts.Count; i++) cum[i] = cum[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
                float total = cum[pts.Count - 1];
                return p =>
                {
                    if (total <= 0f) { t.position = pts[pts.Count - 1]; return; }
                    float d = p * total;
                    int i = 1;
                    while (i < pts.Count - 1 && cum[i] < d) i++;
                    float seg = cum[i] - cum[i - 1];
                    t.position = Vector3.LerpUnclamped(pts[i - 1], pts[i], seg > 0f ? (d - cum[i - 1]) / seg : 1f);
                };
            });
        }

        // Random offsets around the start local position, about `vibrato` a second, shrinking if fadeOut;
        // ends on the start position.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // randomness and snapping are ignored in this stub, whereas DOTween uses randomness to
            // vary the shake direction and snapping to round the positions.
            var rng = new System.Random();
            var tw = new Tweener(t, duration, () =>
            {
                Vector3 s = t.localPosition, off = Vector3.zero;
                int last = -1;
                return p =>
                {
                    if (p >= 1f) { t.localPosition = s; return; }
                    int k = (int)(p * duration * Math.Max(1, vibrato));
                    if (k != last)
                    {
                        last = k;
                        off = new Vector3((float)(rng.NextDouble() * 2 - 1), (float)(rng.NextDouble() * 2 - 1), 0f) * strength;
                    }
                    t.localPosition = s + off * (fadeOut ? 1f - p : 1f);
                };
            });
            tw.ease = Ease.Linear;
            return tw;
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        { return V3(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, s => endValue); }

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        { return V3(t, duration, () => t.sizeDelta, v => t.sizeDelta = v, s => endValue); }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        { return Col(target, duration, () => target.color, c => target.color = c, endValue); }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        { return Col(target, duration, () => target.color, c => target.color = c, endValue); }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        { return Col(target, duration, () => target.color, c => target.color = c, endValue); }
    }
}

// Some scripts import these two DOTween namespaces without naming a type from them; a namespace exists
// only while a type is declared in it.
namespace DG.Tweening.Core { static class Imported { } }
namespace DG.Tweening.Plugins.Options { static class Imported { } }
