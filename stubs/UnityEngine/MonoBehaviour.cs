// Stand-in for the game engine's API (UnityEngine): MonoBehaviour with its life cycle, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of scripts: the engine calls their life-cycle methods (found by name, private too).</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_On, m_Started;
        Callbacks m_Callbacks;
        internal Callbacks callbacks { get { return m_Callbacks ?? (m_Callbacks = Callbacks.Of(GetType())); } }

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = value == null ? FindMethod(GetType(), methodName, 0) : FindMethod(GetType(), methodName, 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Begin(EngineLoop.Call(this, m, value == null ? null : new[] { value }) as IEnumerator);
        }

        Coroutine Begin(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"); return null; }
            var co = new Coroutine { m_Owner = this };
            co.m_Stack.Push(routine);
            EngineLoop.s_Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.m_Done = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in EngineLoop.s_Coroutines) if (c.m_Owner == this) c.m_Done = true; }

        public void Invoke(string methodName, float time) { AddInvoke(methodName, time, 0); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { AddInvoke(methodName, time, repeatRate); }
        public void CancelInvoke()
        {
            foreach (EngineLoop.Invocation i in EngineLoop.s_Invokes) if (i.Owner == this) i.Cancelled = true;
            EngineLoop.s_Invokes.RemoveAll(i => i.Cancelled);
        }

        void AddInvoke(string methodName, float time, float rate)
        {
            MethodInfo m = FindMethod(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            EngineLoop.s_Invokes.Add(new EngineLoop.Invocation { Owner = this, Method = m, Due = EngineLoop.s_Time + time, Rate = rate });
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The instance method of that name and parameter count, private ones and base classes included.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (s_Methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition) { found = m; break; }
            return s_Methods[(type, name, parameters)] = found;
        }
    }

    /// <summary>The life-cycle methods of one script type.</summary>
    internal sealed class Callbacks
    {
        internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy;
        static readonly Dictionary<Type, Callbacks> s_Cache = new Dictionary<Type, Callbacks>();

        internal static Callbacks Of(Type t)
        {
            if (s_Cache.TryGetValue(t, out Callbacks c)) return c;
            Func<string, MethodInfo> f = n => MonoBehaviour.FindMethod(t, n, 0);
            return s_Cache[t] = new Callbacks { Awake = f("Awake"), OnEnable = f("OnEnable"), Start = f("Start"), FixedUpdate = f("FixedUpdate"), Update = f("Update"),
                LateUpdate = f("LateUpdate"), OnGUI = f("OnGUI"), OnDisable = f("OnDisable"), OnDestroy = f("OnDestroy") };
        }
    }

    /// <summary>Base of what a coroutine can yield to wait.</summary>
    public class YieldInstruction { }

    /// <summary>Waits the given seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>A running coroutine: a stack of enumerators and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_Frame;
        internal double m_Until;
        internal bool m_Done;

        internal Coroutine() { }

        internal bool Ready()
        {
            if (m_Wait is Coroutine c) return c.m_Done;
            if (m_Wait is AsyncOperation op) return op.isDone;
            return Time.frameCount > m_Frame && EngineLoop.s_Time + EngineLoop.Epsilon >= m_Until;
        }

        /// <summary>Runs until the next wait or the end.</summary>
        internal void Step()
        {
            while (!m_Done)
            {
                IEnumerator e = m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { EngineLoop.LogException(ex); m_Done = true; return; }
                if (m_Done) return;
                if (!more) { m_Stack.Pop(); if (m_Stack.Count == 0) m_Done = true; continue; }
                if (e.Current is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_Wait = e.Current;
                m_Frame = Time.frameCount;
                m_Until = m_Wait is WaitForSeconds w ? EngineLoop.s_Time + w.m_Seconds : 0;
                return;
            }
        }
    }
}
