// Stand-in for the game engine's API (UnityEngine): Transform (hierarchy, position, rotation, scale) and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Place of a GameObject in the hierarchy; world values are composed through the parents.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition = Vector3.zero;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public Transform GetChild(int index) { return m_Children[index]; }
        /// <summary>
        /// Walks a copy of the child list, while Unity's enumerator reads the live children by
        /// index, so changes made during a loop behave differently.
        /// </summary>
        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            GameObject go = gameObject;
            if (m_Parent is null) EngineLoop.s_Roots.Remove(go); else m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p is null) { if (go.m_Scene != GameObject.Asset) EngineLoop.s_Roots.Add(go); }
            else { p.m_Children.Add(this); if (go.m_Scene != p.gameObject.m_Scene) go.SetScene(p.gameObject.m_Scene); }
            if (worldPositionStays) { position = wp; rotation = wr; m_LocalScale = p is null ? ws : Divide(ws, p.lossyScale); }
            EngineLoop.Refresh(go);
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent is null ? Valid(value) : Quaternion.Inverse(m_Parent.rotation) * Valid(value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

        /// <summary>Setting it turns the object about z so that its x axis points along the vector.</summary>
        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            // Unity uses FromToRotation from the x axis, which can tilt out of the xy plane, but
            // here the vector's z is ignored.
            set { rotation = Quaternion.Euler(0f, 0f, (float)(Math.Atan2(value.y, value.x) * 180.0 / Math.PI)); }
        }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public void Rotate(Vector3 axis, float angle) { m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis); }

        public Vector3 TransformPoint(Vector3 p)
        {
            for (Transform t = this; !(t is null); t = t.m_Parent) p = t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, p) + t.m_LocalPosition;
            return p;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (!(m_Parent is null)) p = m_Parent.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
        }

        internal virtual void CopyValuesTo(Transform t)
        {
            t.m_LocalPosition = m_LocalPosition; t.m_LocalRotation = m_LocalRotation; t.m_LocalScale = m_LocalScale;
        }

        static Quaternion Valid(Quaternion q) { return q.x == 0 && q.y == 0 && q.z == 0 && q.w == 0 ? Quaternion.identity : q; }
        static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }
    }

    /// <summary>Transform of a UI element; its layout values are plain values, its rect comes from sizeDelta and pivot.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            // Here this is just localPosition's x and y, whatever the anchors, while Unity
            // measures it from the anchor reference point.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Mul(sizeDelta, pivot); }
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Mul(d, Vector2.one - pivot);
            }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Mul(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Mul(d, pivot);
            }
        }

        static Vector2 Mul(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }

        /// <summary>
        /// Anchors are ignored here, while Unity adds the parent's size times (anchorMax minus
        /// anchorMin) to sizeDelta, so full-stretch anchors with sizeDelta (0,0) fill the parent
        /// there but give a 0 by 0 rect here.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        internal override void CopyValuesTo(Transform t)
        {
            base.CopyValuesTo(t);
            if (t is RectTransform r) { r.sizeDelta = sizeDelta; r.pivot = pivot; r.anchorMin = anchorMin; r.anchorMax = anchorMax; }
        }
    }
}
