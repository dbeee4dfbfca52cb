// Stand-in for the game engine's API (UnityEngine): the base of engine objects, Instantiate, Destroy and Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Base of every engine object; a destroyed object compares equal to null.</summary>
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b.m_Destroyed;
            if (b is null) return a.m_Destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.m_Destroyed; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_Destroyed; }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace = false) where T : Object { return (T)Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, false, position, rotation); }

        /// <summary>Destroyed at the end of the frame (a GameObject with its children).</summary>
        public static void Destroy(Object obj) { if (!(obj is null)) EngineLoop.s_DestroyQueue.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null) return;
            if (!(go.transform.m_Parent is null)) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            if (go.m_Scene == GameObject.Loaded) go.SetScene(GameObject.Kept);
        }

        public static T FindObjectOfType<T>() where T : Object { return Find(typeof(T), true).Cast<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Find(typeof(T), false).Cast<T>().ToArray(); }

        static List<Object> Find(Type type, bool first)
        {
            var found = new List<Object>();
            foreach (GameObject root in EngineLoop.RootObjects())
                foreach (GameObject go in root.Tree())
                {
                    if (!go.activeInHierarchy) continue;
                    if (type.IsInstanceOfType(go)) found.Add(go);
                    foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add(c);
                    if (first && found.Count > 0) return found;
                }
            return found;
        }

        static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            if (source is null)
            {
                Object o = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, o, map, 0);
                o.name = original.name + "(Clone)";
                return o;
            }
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToList()) if (!(pair.Key is GameObject) && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
            copy.name = source.name + "(Clone)";
            Transform st = source.transform, ct = copy.transform;
            copy.SetScene(parent is null ? (EngineLoop.s_Building > 0 ? GameObject.Asset : GameObject.Loaded) : parent.gameObject.m_Scene);
            if (parent is null) { if (copy.m_Scene != GameObject.Asset) EngineLoop.s_Roots.Add(copy); }
            else { ct.m_Parent = parent; parent.m_Children.Add(ct); }
            if (position.HasValue) { ct.position = position.Value; ct.rotation = rotation.Value; }
            else if (parent is null || worldSpace) { ct.position = st.position; ct.rotation = st.rotation; }
            EngineLoop.Refresh(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            map[source] = copy;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            if (source.transform is RectTransform) copy.AddComponent<RectTransform>();
            source.transform.CopyValuesTo(copy.transform);
            map[source.transform] = copy.transform;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = copy;
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                copy.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                Transform ct = CopyTree(child.gameObject, map).transform;
                ct.m_Parent = copy.transform;
                copy.transform.m_Children.Add(ct);
            }
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields the engine keeps for a type: all of the engine's own plain types, the serialized ones of scripts.</summary>
        static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) break;
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine || (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttributes().Any(a => a.GetType().Name == "SerializeField"))))
                        list.Add(f);
            }
            return s_Fields[type] = list.ToArray();
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null array, list or serializable class field is copied as null here; Unity's copy
            // turns a null array or list into an empty one and gives a null serializable class
            // field a new instance.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            // Unity does not serialize delegates, so its clone keeps what the new instance's own
            // initializer gave the field; this stub copies each delegate, moving targets that were
            // cloned onto their clones and copying compiler-made closure objects.
            if (v is Delegate d)
                return Delegate.Combine(d.GetInvocationList().Select(x => x.Target == null ? x : Delegate.CreateDelegate(x.GetType(), CopyTarget(x.Target, map), x.Method)).ToArray());
            if (depth > 10) return v;
            Type type = v.GetType();
            if (v is Array a && a.Rank == 1)
            {
                var r = (Array)a.Clone();
                for (int i = 0; i < r.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(type);
                foreach (object x in (IList)v) r.Add(CopyValue(x, map, depth + 1));
                return r;
            }
            if (type.Assembly == typeof(Object).Assembly || (type.IsSerializable && type.Assembly != typeof(object).Assembly && !(type.Namespace ?? "").StartsWith("System")))
            {
                object r = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(v, r, map, depth + 1);
                return r;
            }
            // A value of any other type, such as a Dictionary in a public field, is shared with
            // the original here; Unity does not serialize such a field, so its clone keeps the
            // value the new instance's initializer set.
            return v;
        }

        static object CopyTarget(object target, Dictionary<Object, Object> map)
        {
            if (target is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (!target.GetType().IsDefined(typeof(CompilerGeneratedAttribute))) return target;
            object r = RuntimeHelpers.GetUninitializedObject(target.GetType());
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object x = f.GetValue(target);
                f.SetValue(r, x is Object ? CopyTarget(x, map) : x);
            }
            return r;
        }
    }
}
