// Stand-in for DOTween (DG.Tweening), from its callers: DOMove, DOLocalMove, DOScale, DOLocalRotate, DOShakePosition
// on a Transform and DOFade on a Graphic give a Tweener (onComplete, SetEase, SetDelay, Kill); level sheets name Eases.
// A tween runs with the frames, ends exactly on its target value, then calls onComplete; one whose target is
// destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public class Tweener
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static Tweener() { Engine.Ticked += Tick; Engine.Resetting += tweens.Clear; }

        public TweenCallback onComplete;
        readonly Object target;
        readonly float duration;
        readonly Func<Action<float>> begin; // reads the start value, gives the setter for 0..1
        Action<float> apply;
        float delay, elapsed;
        Ease ease = Ease.OutQuad;
        bool killed;

        internal Tweener(Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target; this.duration = duration; this.begin = begin;
            tweens.Add(this);
        }

        public Tweener SetEase(Ease e) { ease = e; return this; }
        public Tweener SetDelay(float d) { delay = d; return this; }
        public void Kill() { killed = true; tweens.Remove(this); }

        static void Tick()
        {
            foreach (var t in tweens.ToArray())
                if (!t.killed) t.Step();
        }

        void Step()
        {
            if (target == null) { Kill(); return; }
            if ((delay -= Time.deltaTime) > 0) return;
            if (apply == null) apply = begin();
            elapsed += Time.deltaTime;
            float k = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
            apply(k >= 1 ? 1 : Evaluate(k));
            if (k < 1) return;
            Kill();
            try { onComplete?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // each family as a power curve: Quad 2, Cubic 3, Quart 4, Quint and Expo 5, the others 2
        float Evaluate(float t)
        {
            if (ease <= Ease.Linear) return t;
            string n = ease.ToString();
            // Unlike DOTween, where Sine, Circ, Elastic, Back and Bounce follow their own curves
            // and Expo is exponential, each of these is a plain power curve here, so OutBack or
            // OutElastic never passes its target.
            int p = n.Contains("Cubic") ? 3 : n.Contains("Quart") ? 4 : n.Contains("Quint") || n.Contains("Expo") ? 5 : 2;
            Func<float, float> f = x => (float)Math.Pow(x, p);
            if (n.StartsWith("InOut")) return t < 0.5f ? f(2 * t) / 2 : 1 - f(2 - 2 * t) / 2;
            return n.StartsWith("In") ? f(t) : 1 - f(1 - t);
        }

        internal static Tweener To<T>(Object target, float duration, Func<T> get, Action<T> set, T to, Func<T, T, float, T> lerp) =>
            new Tweener(target, duration, () => { T from = get(); return k => set(k >= 1 ? to : lerp(from, to, k)); });
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 to, float duration) =>
            Tweener.To(t, duration, () => t.position, v => t.position = v, to, Vector3.Lerp);
        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration) =>
            Tweener.To(t, duration, () => t.localPosition, v => t.localPosition = v, to, Vector3.Lerp);
        public static Tweener DOScale(this Transform t, Vector3 to, float duration) =>
            Tweener.To(t, duration, () => t.localScale, v => t.localScale = v, to, Vector3.Lerp);
        public static Tweener DOScale(this Transform t, float to, float duration) => t.DOScale(new Vector3(to, to, to), duration);
        /// <summary>
        /// Euler angles are lerped axis by axis from what localEulerAngles reads, so 350 to 10
        /// turns back through 180. DOTween's default RotateMode.Fast takes the shortest way
        /// instead.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 to, float duration) =>
            Tweener.To(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, to, Vector3.Lerp);
        public static Tweener DOFade(this UnityEngine.UI.Graphic g, float to, float duration) =>
            Tweener.To(g, duration, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), to, Mathf.Lerp);

        // vibrato jumps to random offsets, each turned 180 degrees give or take randomness from the last, shrinking to
        // nothing; it ends where it began
        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness) =>
            new Tweener(t, duration, () =>
            {
                Vector3 from = t.localPosition, offset = Vector3.zero;
                int step = -1;
                float angle = Random.Range(0f, 360f);
                return k =>
                {
                    if (k < 1 && (int)(k * vibrato) != step)
                    {
                        step = (int)(k * vibrato);
                        angle += 180 + Random.Range(-randomness, randomness);
                        float r = strength * (1 - k), rad = angle * Mathf.PI / 180;
                        offset = new Vector3(Mathf.Cos(rad) * r, Mathf.Sin(rad) * r, 0);
                    }
                    t.localPosition = k >= 1 ? from : from + offset;
                };
            }).SetEase(Ease.Linear);
    }
}
