// Stand-in for DOTween (DG.Tweening), the tween library: tweens and sequences that the engine stand-in advances once a
// frame, on scaled time or, after SetUpdate(true), on unscaled time; values move with the ease between the value at the
// tween's start and its end value; callbacks run where the sequence reaches them; completed tweens are killed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack,
        /// <summary>
        /// Flash is not handled in Eased, so it runs linear here; DOTween's Flash ease follows its
        /// own flashing curve.
        /// </summary>
        Flash
    }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal bool unscaled;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        bool playing = true;
        bool started;
        bool complete;
        int completedLoops;

        public bool active { get; private set; } = true;
        public bool playedOnce { get; private set; }
        public float position { get; private set; }

        public bool IsComplete()
        {
            return complete;
        }

        public int CompletedLoops()
        {
            return completedLoops;
        }

        /// <summary>
        /// Only marks the tween inactive and takes no complete flag; DOTween's Kill(true) first
        /// sends the tween to its end.
        /// </summary>
        public void Kill()
        {
            active = false;
        }

        /// <summary>
        /// Back to the start values, paused.
        /// </summary>
        public void Rewind()
        {
            position = 0;
            completedLoops = 0;
            complete = false;
            playing = false;
            if (started) Apply(0);
        }

        internal abstract void Startup();

        internal abstract void Apply(float loopPosition);

        internal void Advance(float delta)
        {
            if (!active || !playing || complete) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            playedOnce = true;
            position += delta;
            while (position >= duration)
            {
                if (++completedLoops >= loops)
                {
                    position = duration;
                    complete = true;
                    Apply(duration);
                    onComplete?.Invoke();
                    active = false;
                    return;
                }
                position -= duration;
            }
            Apply(position);
        }

        protected float Eased(float loopPosition)
        {
            float x = duration > 0 ? Math.Min(loopPosition / duration, 1f) : 1f;
            switch (ease)
            {
                case Ease.OutQuad:
                    return -x * (x - 2);
                case Ease.OutBack:
                    const float s = 1.70158f;
                    x -= 1;
                    return x * x * ((s + 1) * x + s) + 1;
                default:
                    return x;
            }
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 endValue;
        Vector3 startValue;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Apply(float loopPosition)
        {
            setter(Vector3.Lerp(startValue, endValue, Eased(loopPosition)));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> tweens = new List<KeyValuePair<float, Tween>>();
        readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
        float lastAppendStart;

        internal Sequence()
        {
            // A sequence's ease is never used here, since Apply takes the raw position rather than
            // Eased; DOTween eases the whole sequence timeline.
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            lastAppendStart = duration;
            return Join(t);
        }

        public Sequence Join(Tween t)
        {
            DOTween.tweens.Remove(t);
            tweens.Add(new KeyValuePair<float, Tween>(lastAppendStart, t));
            duration = Math.Max(duration, lastAppendStart + t.duration * t.loops);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            lastAppendStart = duration;
            duration += interval;
            return this;
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            callbacks.Add(new KeyValuePair<float, TweenCallback>(atPosition, callback));
            duration = Math.Max(duration, atPosition);
            return this;
        }

        internal override void Startup()
        {
        }

        /// <summary>
        /// Each inner tween and callback runs once the sequence passes its start; callbacks run once.
        /// </summary>
        internal override void Apply(float loopPosition)
        {
            foreach (var item in tweens)
            {
                float local = loopPosition - item.Key;
                if (local < 0 || !item.Value.active) continue;
                item.Value.Advance(local - item.Value.position);
            }
            // Spent callbacks are dropped and finished inner tweens stay inactive, so a looped or
            // rewound sequence does not replay them here, unlike DOTween, which replays a
            // sequence's contents on each loop and after a rewind.
            foreach (var item in callbacks.Where(c => c.Key <= loopPosition).ToList())
            {
                callbacks.Remove(item);
                item.Value();
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.LateFrame += Update;
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToList())
            {
                t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        /// <summary>
        /// A value of -1 makes the tween end after one loop here, as any count reaches it; in
        /// DOTween -1 loops forever.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(getter, setter, endValue, duration));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return To(() => new Vector3(target.color.a, 0), v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x),
                new Vector3(endValue, 0), duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return To(() => new Vector3(target.alpha, 0), v => target.alpha = v.x, new Vector3(endValue, 0), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(() => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return To(() => new Vector3(target.anchoredPosition.x, 0), v => target.anchoredPosition = new Vector2(v.x, target.anchoredPosition.y),
                new Vector3(endValue, 0), duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return To(() => new Vector3(target.anchoredPosition.y, 0), v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v.x),
                new Vector3(endValue, 0), duration);
        }
    }
}
