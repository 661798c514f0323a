// Stand-in for DOTween (DG.Tweening): the Transform and SpriteRenderer shortcuts the game calls.
// Tweens move their value over their duration (DOTween's default OutQuad ease), frame by frame,
// run by a hidden object kept across scenes; a tween of a destroyed target stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal readonly Object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        TweenCallback onStart, onComplete;
        float delay, elapsed;
        int loops = 1;
        bool started;

        /// <summary>begin reads the start value when the tween starts and returns the setter for a
        /// progress of 0..1.</summary>
        internal Tweener(Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        public Tweener OnStart(TweenCallback action) { onStart = action; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tweener SetDelay(float seconds) { delay = seconds; return this; }

        /// <summary>-1 loops for ever; each loop restarts from the start value.</summary>
        public Tweener SetLoops(int count) { loops = count; return this; }

        /// <summary>False once the tween has ended.</summary>
        internal bool Update(float dt)
        {
            if (!target) return false;
            elapsed += dt;
            if (elapsed < delay) return true;
            if (!started)
            {
                started = true;
                onStart?.Invoke();
                apply = begin();
            }
            float progress = duration <= 0f ? float.MaxValue : (elapsed - delay) / duration;
            if (loops >= 0 && progress >= Math.Max(loops, 1))
            {
                apply(1f);
                onComplete?.Invoke();
                return false;
            }
            float t = progress % 1f;
            apply(t * (2f - t));
            return true;
        }

        /// <summary>Jumps to the end value and raises OnComplete; false once ended. A tween that
        /// loops for ever is left running.</summary>
        internal bool Complete() => loops < 0 || Update(float.PositiveInfinity);
    }

    /// <summary>The hidden object that runs the tweens.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(Tweener tween)
        {
            if (!instance)
            {
                var runner = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(runner);
                instance = runner.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(tween);
            return tween;
        }

        internal static int ForTarget(Object target, Action<Tweener> action)
        {
            if (!instance) return 0;
            var found = instance.tweens.FindAll(t => t.target == target);
            found.ForEach(action);
            return found.Count;
        }

        internal static int Kill(Object target) => ForTarget(target, t => instance.tweens.Remove(t));
        internal static int Complete(Object target) => ForTarget(target, t => { if (!t.Complete()) instance.tweens.Remove(t); });

        void Update()
        {
            foreach (var t in tweens.ToArray())
                if (!t.Update(Time.deltaTime)) tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(Object target, float duration, Func<Action<float>> begin) =>
            DOTweenComponent.Add(new Tweener(target, duration, begin));

        static Tweener Move(Transform t, float duration, bool local, Func<Vector3, Vector3> end) => To(t, duration, () =>
        {
            Vector3 from = local ? t.localPosition : t.position, to = end(from);
            return p =>
            {
                if (local) t.localPosition = Vector3.LerpUnclamped(from, to, p);
                else t.position = Vector3.LerpUnclamped(from, to, p);
            };
        });

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) => Move(target, duration, false, v => endValue);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration) => Move(target, duration, false, v => new Vector3(v.x, endValue, v.z));
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) => Move(target, duration, true, v => new Vector3(endValue, v.y, v.z));
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) => Move(target, duration, true, v => new Vector3(v.x, endValue, v.z));

        /// <summary>
        /// This stub returns a Tweener, where DOTween's DOLocalJump returns a Sequence. Here each
        /// jump is a half sine arc of height jumpPower, laid over the eased progress.
        /// </summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration) => To(target, duration, () =>
        {
            Vector3 from = target.localPosition;
            return p => target.localPosition = Vector3.LerpUnclamped(from, endValue, p) + Vector3.up * (jumpPower * Mathf.Abs(MathF.Sin(MathF.PI * p * numJumps)));
        });

        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => To(target, duration, () =>
        {
            Vector3 from = target.localScale;
            return p => target.localScale = Vector3.LerpUnclamped(from, endValue, p);
        });

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) => To(target, duration, () =>
        {
            Vector3 from = target.localScale;
            return p => target.localScale = new Vector3(target.localScale.x, from.y + (endValue - from.y) * p, target.localScale.z);
        });

        /// <summary>
        /// The mode argument is ignored in this stub, which always slerps the shortest way to
        /// Euler(endValue), and DOLocalRotate below does the same; in DOTween, FastBeyond360 can
        /// turn past 360 degrees, and the axis-add modes add endValue to the current rotation.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => To(target, duration, () =>
        {
            Quaternion from = target.rotation;
            return p => target.rotation = Quaternion.Slerp(from, Quaternion.Euler(endValue), p);
        });

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => To(target, duration, () =>
        {
            Quaternion from = target.localRotation;
            return p => target.localRotation = Quaternion.Slerp(from, Quaternion.Euler(endValue), p);
        });

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) => To(target, duration, () =>
        {
            Color from = target.color;
            return p => target.color = Color.Lerp(from, endValue, p);
        });

        /// <summary>Kills the target's tweens where they stand.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTweenComponent.Kill(target);

        public static int DOComplete(this Component target) => DOTweenComponent.Complete(target);
    }
}
