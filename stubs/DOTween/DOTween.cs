// Stand-in for DOTween (DG.Tweening, tween engine, not served by any registry): DOMove tweens
// and sequences that move a transform frame by frame, eased, then call their OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three easings exist here. DOTween's Ease has many more, such as Linear.
    /// </summary>
    public enum Ease { InCubic, OutCubic, OutQuad }

    public abstract class Tween
    {
        internal TweenCallback onComplete;
        internal Ease ease = Ease.OutQuad;
        internal bool done, started, nested;
        internal int born = Time.frameCount;

        internal abstract bool Alive { get; }

        /// <summary>Plays dt seconds; returns the time left over once finished, or -1 while playing.</summary>
        internal abstract float Advance(float dt);

        internal float Finish(float over)
        {
            done = true;
            onComplete?.Invoke();
            return over;
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly Transform _target;
        private readonly Vector3 _end;
        private readonly float _duration;
        private Vector3 _start;
        private float _elapsed;

        internal Tweener(Transform target, Vector3 end, float duration)
        {
            _target = target;
            _end = end;
            _duration = duration;
        }

        internal override bool Alive => _target != null;

        internal override float Advance(float dt)
        {
            if (!started)
            {
                started = true;
                _start = _target.position;
            }
            _elapsed += dt;
            if (_elapsed < _duration)
            {
                _target.position = _start + (_end - _start) * Eased(_elapsed / _duration);
                return -1;
            }
            _target.position = _end;
            return Finish(_elapsed - _duration);
        }

        private float Eased(float t)
        {
            switch (ease)
            {
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                default: return 1 - (1 - t) * (1 - t); // OutQuad, DOTween's default
            }
        }
    }

    /// <summary>Plays its appended tweens one after another (its own ease is not used).</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> _tweens = new List<Tween>();
        private int _current;

        public Sequence Append(Tween tween)
        {
            tween.nested = true;
            _tweens.Add(tween);
            return this;
        }

        internal override bool Alive => _tweens.TrueForAll(t => t.Alive);

        internal override float Advance(float dt)
        {
            while (_current < _tweens.Count)
            {
                dt = _tweens[_current].Advance(dt);
                if (dt < 0)
                    return -1;
                _current++;
            }
            return Finish(dt);
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> Tweens = new List<Tween>();
        private static GameObject _host;

        public static Sequence Sequence() => Play(new Sequence());

        internal static T Play<T>(T tween) where T : Tween
        {
            if (_host == null)
            {
                _host = new GameObject("[DOTween]");
                _host.AddComponent<DOTweenRunner>();
            }
            Tweens.Add(tween);
            return tween;
        }

        /// <summary>Advances every tween playing by itself (created in an earlier frame, not appended to a sequence).</summary>
        internal static void Step(float dt)
        {
            foreach (var t in Tweens.ToArray())
            {
                if (t.done || t.nested || !t.Alive)
                    Tweens.Remove(t);
                else if (t.born != Time.frameCount && t.Advance(dt) >= 0)
                    Tweens.Remove(t);
            }
        }
    }

    internal sealed class DOTweenRunner : MonoBehaviour
    {
        private void Update() => DOTween.Step(Time.deltaTime);
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Play(new Tweener(target, endValue, duration));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
