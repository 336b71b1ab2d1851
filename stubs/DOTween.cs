// Stand-in for DOTween (DG.Tweening): linear DOMove and DOScale tweens, sequences that play their
// tweens one after the other, OnComplete and SetLoops. A tween stops when its target is destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal TweenCallback onComplete;
        internal int loops = 1;

        /// <summary>Advances by _delta; returns the time left over once finished, or -1 while running.</summary>
        internal abstract float Advance(float _delta);
        internal abstract void Restart();
        internal abstract bool Dead { get; }
    }

    public class Tweener : Tween
    {
        readonly Transform target;
        readonly Func<Vector3> read;
        readonly Action<Vector3> write;
        readonly Vector3 to;
        readonly float duration;
        Vector3? from;
        float elapsed;

        internal Tweener(Transform _target, Func<Vector3> _read, Action<Vector3> _write, Vector3 _to, float _duration)
        {
            target = _target;
            read = _read;
            write = _write;
            to = _to;
            duration = _duration;
        }

        internal override bool Dead => target == null;

        internal override float Advance(float _delta)
        {
            from ??= read();
            elapsed += _delta;
            float k = duration <= 0f ? 1f : Math.Min(elapsed / duration, 1f);
            write(from.Value + (to - from.Value) * k);
            return elapsed >= duration ? elapsed - duration : -1f;
        }

        internal override void Restart()
        {
            from = null;
            elapsed = 0f;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> steps = new List<Tween>();
        int current;

        public Sequence Append(Tween _tween)
        {
            DOTween.tweens.Remove(_tween);
            steps.Add(_tween);
            return this;
        }

        internal override bool Dead => steps.Any(s => s.Dead);

        internal override float Advance(float _delta)
        {
            while (current < steps.Count)
            {
                _delta = steps[current].Advance(_delta);
                if (_delta < 0f)
                {
                    return -1f;
                }
                current++;
            }
            return _delta;
        }

        internal override void Restart()
        {
            current = 0;
            steps.ForEach(s => s.Restart());
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T _tween) where T : Tween
        {
            tweens.Add(_tween);
            return _tween;
        }

        internal static void Update(float _delta)
        {
            foreach (var tween in tweens.ToList())
            {
                if (tween.Dead)
                {
                    tweens.Remove(tween);
                    continue;
                }
                float left = tween.Advance(_delta);
                if (left < 0f)
                {
                    continue;
                }
                if (tween.loops < 0 || --tween.loops > 0)
                {
                    tween.Restart();
                    continue;
                }
                tweens.Remove(tween);
                if (tween.onComplete != null)
                {
                    StandIn.Engine.Guard(() => tween.onComplete());
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform _target, Vector3 _endValue, float _duration)
            => DOTween.Add(new Tweener(_target, () => _target.position, v => _target.position = v, _endValue, _duration));

        public static Tweener DOScale(this Transform _target, Vector3 _endValue, float _duration)
            => DOTween.Add(new Tweener(_target, () => _target.localScale, v => _target.localScale = v, _endValue, _duration));
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T _tween, TweenCallback _action) where T : Tween
        {
            _tween.onComplete = _action;
            return _tween;
        }

        public static T SetLoops<T>(this T _tween, int _loops) where T : Tween
        {
            _tween.loops = _loops;
            return _tween;
        }
    }
}
