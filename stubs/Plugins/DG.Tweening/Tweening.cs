// Stand-in for the tweening plug-in (DG.Tweening): tweens that move a value over scaled time, advanced once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>A running change of a value; it plays from the frame it is made unless a sequence takes it.</summary>
    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Delay, m_Waited, m_Duration, m_Elapsed;
        internal bool m_Started, m_Killed;
        internal TweenCallback m_OnComplete;

        /// <summary>Advances by dt; returns the time left over when it finished, or -1 while it still runs.</summary>
        internal float Step(float dt)
        {
            if (m_Killed) return 0;
            if (m_Target is UnityEngine.Object o && o == null) { m_Killed = true; return 0; }
            float rest = m_Delay - m_Waited;
            if (rest > 0)
            {
                if (dt < rest) { m_Waited += dt; return -1; }
                m_Waited = m_Delay;
                dt -= rest;
            }
            if (!m_Started) { m_Started = true; Begin(); }
            float left = Advance(dt);
            if (left < 0) return -1;
            m_Killed = true;
            if (m_OnComplete != null) m_OnComplete();
            return left;
        }

        internal virtual void Begin() { }
        internal abstract float Advance(float dt);
        internal virtual bool Targets(object target) { return m_Target == target; }

        public void Kill(bool complete = false)
        {
            if (complete) Step(float.PositiveInfinity);
            m_Killed = true;
        }
    }

    /// <summary>A tween of one value to an end value, from the value it finds when it starts or from a start value set at once.</summary>
    public abstract class Tweener : Tween
    {
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1);
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> m_Get;
        readonly Action<T> m_Set;
        readonly Func<T, T, float, T> m_Lerp;
        readonly T m_To;
        T m_From;
        bool m_FromSet;

        internal ValueTweener(object target, Func<T> get, Action<T> set, Func<T, T, float, T> lerp, T to, float duration)
        {
            m_Target = target; m_Get = get; m_Set = set; m_Lerp = lerp; m_To = to; m_Duration = duration;
            DOTween.Add(this);
        }

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            m_From = (T)newStartValue;
            m_FromSet = true;
            if (newDuration >= 0) m_Duration = newDuration;
            m_Set(m_From);
            return this;
        }

        internal override void Begin()
        {
            if (!m_FromSet) m_From = m_Get();
        }

        internal override float Advance(float dt)
        {
            m_Elapsed += dt;
            bool done = m_Elapsed >= m_Duration;
            // This stub interpolates linearly, while DOTween eases with OutQuad by default, so
            // over the same duration the values follow a different curve.
            m_Set(done ? m_To : m_Lerp(m_From, m_To, m_Elapsed / m_Duration));
            return done ? m_Elapsed - m_Duration : -1;
        }
    }

    /// <summary>Tweens played one after another.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> m_Tweens = new List<Tween>();
        int m_Current;

        internal Sequence() { DOTween.Add(this); }

        public Sequence Append(Tween t)
        {
            DOTween.s_Playing.Remove(t);
            m_Tweens.Add(t);
            return this;
        }

        internal override float Advance(float dt)
        {
            for (; m_Current < m_Tweens.Count; m_Current++)
            {
                dt = m_Tweens[m_Current].Step(dt);
                if (dt < 0) return -1;
            }
            return dt;
        }

        internal override bool Targets(object target) { return m_Tweens.Exists(t => t.Targets(target)); }
    }

    /// <summary>Keeps the playing tweens and advances them each frame by the scaled frame time.</summary>
    public static class DOTween
    {
        internal static readonly List<Tween> s_Playing = new List<Tween>();
        static bool s_Hooked;

        public static Sequence Sequence() { return new Sequence(); }

        internal static void Add(Tween t)
        {
            if (!s_Hooked) { s_Hooked = true; EngineLoop.OnFrame += Update; }
            s_Playing.Add(t);
        }

        static void Update()
        {
            foreach (Tween t in s_Playing.ToArray())
                if (t.m_Killed || t.Step(Time.deltaTime) >= 0) s_Playing.Remove(t);
        }

        internal static int Kill(object target, bool complete)
        {
            List<Tween> hit = s_Playing.FindAll(t => !t.m_Killed && t.Targets(target));
            foreach (Tween t in hit) { t.Kill(complete); s_Playing.Remove(t); }
            return hit.Count;
        }
    }

    public static class TweenExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v, Vector3.Lerp, endValue, duration);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, c => target.color = c, Color.Lerp, endValue, duration);
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }

        public static T Play<T>(this T t) where T : Tween
        {
            if (!t.m_Killed && !DOTween.s_Playing.Contains(t)) DOTween.s_Playing.Add(t);
            return t;
        }
    }
}
