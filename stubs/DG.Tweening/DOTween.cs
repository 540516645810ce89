// Stand-in for DOTween (DG.Tweening): tweens and sequences that the engine advances every frame, easing their values and calling their callbacks. They run on unscaled time, so the menus shown while the game is paused still move.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only four curves here; DOTween's own Ease has many more.
    /// </summary>
    public enum Ease
    {
        Linear,
        InOutSine,
        OutQuad,
        OutExpo,
    }

    public abstract class Tween
    {
        internal float elapsed;
        internal Ease ease;
        internal bool killed;
        internal bool playing = true;

        internal abstract float Duration { get; }

        /// <summary>
        /// Sets the state at _time seconds from the start, calling what lies between _from and
        /// _time.
        /// </summary>
        internal abstract void Goto(float _from, float _time);

        internal static float Evaluate(Ease _ease, float _t)
        {
            switch (_ease)
            {
                case Ease.InOutSine:
                    return -0.5f * (Mathf.Cos(Mathf.PI * _t) - 1f);
                case Ease.OutQuad:
                    return -_t * (_t - 2f);
                case Ease.OutExpo:
                    return _t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * _t);
                default:
                    return _t;
            }
        }

        public void Play()
        {
            playing = true;
        }

        public void Kill(bool _complete = false)
        {
            if (killed)
                return;
            if (_complete)
                Goto(elapsed, Duration);
            killed = true;
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Func<float> from;
        readonly Action<float> setter;
        readonly float to;
        readonly float duration;
        float? start;

        internal Tweener(Func<float> _from, Action<float> _setter, float _to, float _duration)
        {
            from = _from;
            setter = _setter;
            to = _to;
            duration = _duration;
            ease = DOTween.defaultEaseType;
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal override void Goto(float _from, float _time)
        {
            if (!start.HasValue)
                start = from();
            float t = duration <= 0f ? 1f : Mathf.Clamp01(_time / duration);
            setter(start.Value + (to - start.Value) * Evaluate(ease, t));
        }
    }

    public sealed class Sequence : Tween
    {
        struct Item
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        float duration;
        float lastAppendTime;

        internal override float Duration
        {
            get { return duration; }
        }

        void Add(float _time, Tween _tween, TweenCallback _callback)
        {
            if (_tween != null)
                DOTween.Remove(_tween);
            items.Add(new Item { time = _time, tween = _tween, callback = _callback });
            items.Sort((a, b) => a.time.CompareTo(b.time));
            duration = Mathf.Max(duration, _time + (_tween == null ? 0f : _tween.Duration));
        }

        public Sequence Append(Tween _tween)
        {
            lastAppendTime = duration;
            Add(duration, _tween, null);
            return this;
        }

        public Sequence Join(Tween _tween)
        {
            Add(lastAppendTime, _tween, null);
            return this;
        }

        public Sequence Insert(float _atPosition, Tween _tween)
        {
            Add(_atPosition, _tween, null);
            return this;
        }

        public Sequence AppendCallback(TweenCallback _callback)
        {
            Add(duration, null, _callback);
            return this;
        }

        public Sequence InsertCallback(float _atPosition, TweenCallback _callback)
        {
            Add(_atPosition, null, _callback);
            return this;
        }

        public Sequence AppendInterval(float _interval)
        {
            lastAppendTime = duration;
            duration += _interval;
            return this;
        }

        internal override void Goto(float _from, float _time)
        {
            foreach (Item item in items.ToArray())
            {
                if (killed)
                    return;
                if (item.callback != null)
                {
                    if (item.time <= _time && (item.time > _from || (_from == 0f && item.time == 0f)))
                        item.callback();
                }
                else if (item.time <= _time && item.time + item.tween.Duration >= _from)
                {
                    item.tween.Goto(_from - item.time, _time - item.time);
                }
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal const Ease defaultEaseType = Ease.OutQuad;

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            sequence.ease = Ease.Linear;
            tweens.Add(sequence);
            return sequence;
        }

        public static Tweener To(Action<float> _onVirtualUpdate, float _from, float _to, float _duration)
        {
            return Add(new Tweener(() => _from, _onVirtualUpdate, _to, _duration));
        }

        public static Tweener To(Func<int> _getter, Action<int> _setter, int _endValue, float _duration)
        {
            return Add(new Tweener(() => _getter(), x => _setter(Mathf.RoundToInt(x)), _endValue, _duration));
        }

        internal static Tweener Add(Tweener _tween)
        {
            tweens.Add(_tween);
            return _tween;
        }

        internal static void Remove(Tween _tween)
        {
            tweens.Remove(_tween);
        }

        /// <summary>
        /// Advances every playing tween by one frame; one that reaches its end is set to its end
        /// and killed.
        /// </summary>
        internal static void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.killed)
                {
                    tweens.Remove(tween);
                    continue;
                }
                if (!tween.playing)
                    continue;
                float from = tween.elapsed;
                // Always unscaled time in this stub; real DOTween tweens use scaled time unless
                // SetUpdate asks them to ignore the time scale.
                tween.elapsed = Mathf.Min(from + Time.unscaledDeltaTime, tween.Duration);
                try
                {
                    tween.Goto(from, tween.elapsed);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("A tween was killed by an error in its target or callback: " + e.Message);
                    tween.killed = true;
                }
                if (tween.elapsed >= tween.Duration)
                    tween.killed = true;
            }
        }

        internal static void KillAll()
        {
            tweens.Clear();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T _tween, Ease _ease) where T : Tween
        {
            _tween.ease = _ease;
            return _tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform _target, float _endValue, float _duration)
        {
            return DOTween.Add(new Tweener(() => _target.localPosition.x, x =>
            {
                Vector3 p = _target.localPosition;
                p.x = x;
                _target.localPosition = p;
            }, _endValue, _duration));
        }
    }
}
