// Stand-in for DOTween (DG.Tweening), which no package registry serves: tweens that change their
// values over the engine's frames, stepped by a hidden object. Every ease plays as a straight line.
// A tween whose target is destroyed is killed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        OutCubic,
        InBack,
        OutBack,
    }

    /// <summary>
    /// Only Restart is defined here; DOTween also offers Yoyo and Incremental.
    /// </summary>
    public enum LoopType
    {
        Restart,
    }

    /// <summary>
    /// Only FastBeyond360 is defined here, and the rotate methods ignore the mode; DOTween also has
    /// Fast, WorldAxisAdd and LocalAxisAdd.
    /// </summary>
    public enum RotateMode
    {
        FastBeyond360,
    }

    public class Tween
    {
        internal readonly Object m_Target;
        internal bool m_Complete;
        internal bool m_Killed;
        private readonly float m_Duration;
        private readonly Func<Action<float>> m_Begin;
        private Action<float> m_Apply;
        private float m_Delay;
        private float m_Elapsed;
        private int m_Loops = 1;
        private TweenCallback m_OnComplete;

        /// <summary>
        /// begin reads the start value when the tween starts, after its delay, and returns what
        /// sets the value at a point from 0 to 1.
        /// </summary>
        internal Tween(Object target, float duration, Func<Action<float>> begin)
        {
            m_Target = target;
            m_Duration = duration;
            m_Begin = begin;
        }

        public Tween SetDelay(float delay)
        {
            m_Delay = delay;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            return this;
        }

        /// <summary>
        /// -1 loops forever.
        /// </summary>
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            m_Loops = loops;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            m_OnComplete = action;
            return this;
        }

        /// <summary>
        /// Waits until the tween completes or is killed.
        /// </summary>
        public CustomYieldInstruction WaitForCompletion()
        {
            return new TweenWait(this);
        }

        internal virtual void Step(float deltaTime)
        {
            m_Delay -= deltaTime;
            if (m_Delay > 0)
            {
                return;
            }
            if (m_Apply == null)
            {
                m_Apply = m_Begin();
            }
            m_Elapsed += -m_Delay;
            m_Delay = 0;
            if (m_Elapsed >= m_Duration && m_Duration > 0 && m_Loops != 1)
            {
                m_Elapsed -= m_Duration;
                m_Loops = m_Loops > 1 ? m_Loops - 1 : m_Loops;
            }
            m_Apply(m_Duration > 0 ? Math.Min(m_Elapsed / m_Duration, 1) : 1);
            if (m_Elapsed >= m_Duration && m_Loops == 1)
            {
                Complete();
            }
        }

        protected void Complete()
        {
            m_Complete = true;
            m_OnComplete?.Invoke();
        }

        private class TweenWait : CustomYieldInstruction
        {
            private readonly Tween m_Tween;

            public TweenWait(Tween tween)
            {
                m_Tween = tween;
            }

            public override bool keepWaiting => !m_Tween.m_Complete && !m_Tween.m_Killed;
        }
    }

    /// <summary>
    /// Plays its tweens and callbacks one after another; a tween in it is no longer killed by
    /// its target.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly Queue<object> m_Steps = new Queue<object>();

        internal Sequence() : base(null, 0, null)
        {
        }

        public Sequence Append(Tween tween)
        {
            DOTween.s_Tweens.Remove(tween);
            m_Steps.Enqueue(tween);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            m_Steps.Enqueue(callback);
            return this;
        }

        internal override void Step(float deltaTime)
        {
            while (m_Steps.Count > 0 && !m_Killed)
            {
                if (m_Steps.Peek() is Tween tween)
                {
                    tween.Step(deltaTime);
                    deltaTime = 0;
                    if (!tween.m_Complete)
                    {
                        return;
                    }
                    m_Steps.Dequeue();
                }
                else
                {
                    ((TweenCallback)m_Steps.Dequeue())();
                }
            }
            Complete();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();
        private static TweenRunner s_Runner;

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>
        /// Kills every tween.
        /// </summary>
        public static void Clear(bool destroy = false)
        {
            // The destroy argument is ignored and the hidden runner object stays; in DOTween,
            // Clear(true) also destroys DOTween's own object.
            foreach (Tween tween in s_Tweens)
            {
                tween.m_Killed = true;
            }
            s_Tweens.Clear();
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (s_Runner == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<TweenRunner>();
            }
            s_Tweens.Add(tween);
            return tween;
        }

        internal static int Kill(Object target)
        {
            int count = 0;
            foreach (Tween tween in s_Tweens)
            {
                if (ReferenceEquals(tween.m_Target, target) && !tween.m_Killed)
                {
                    tween.m_Killed = true;
                    count++;
                }
            }
            return count;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                tween.m_Killed |= !ReferenceEquals(tween.m_Target, null) && !tween.m_Target;
                if (!tween.m_Killed && !tween.m_Complete)
                {
                    try
                    {
                        tween.Step(deltaTime);
                    }
                    catch (Exception e)
                    {
                        tween.m_Killed = true;
                        Engine.LogException(e);
                    }
                }
            }
            s_Tweens.RemoveAll(tween => tween.m_Killed || tween.m_Complete);
        }
    }

    internal sealed class TweenRunner : MonoBehaviour
    {
        private void LateUpdate()
        {
            DOTween.Step(Time.deltaTime);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue);
        }

        public static Tween DOFillAmount(this Image target, float endValue, float duration)
        {
            return To(target, duration, () => target.fillAmount, value => target.fillAmount = value, endValue);
        }

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return To(target, duration, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localScale, value => target.localScale = value, new Vector3(endValue, endValue, endValue));
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // DOTween's DORotate turns the world rotation, but this stub turns the local Euler
            // angles, which differs under a rotated parent.
            return DOLocalRotate(target, endValue, duration, mode);
        }

        /// <summary>
        /// Turns the Euler angles straight to the end value, past 360 where it lies there.
        /// </summary>
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return To(target, duration, () => target.localEulerAngles, value => target.localEulerAngles = value, endValue);
        }

        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        private static Tween To(Object target, float duration, Func<float> getter, Action<float> setter, float endValue)
        {
            return DOTween.Add(new Tween(target, duration, () =>
            {
                float start = getter();
                return t => setter(start + (endValue - start) * t);
            }));
        }

        private static Tween To(Object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue)
        {
            return DOTween.Add(new Tween(target, duration, () =>
            {
                Vector3 start = getter();
                return t => setter(new Vector3(start.x + (endValue.x - start.x) * t, start.y + (endValue.y - start.y) * t, start.z + (endValue.z - start.z) * t));
            }));
        }
    }
}
