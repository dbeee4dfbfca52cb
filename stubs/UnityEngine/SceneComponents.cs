// Stand-in for the game engine's API (UnityEngine): scene components (renderers, camera, animator, sound, particles), plain holders of their values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        static readonly List<string> s_SortingLayers = new List<string> { "Default" };

        public bool enabled = true;
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName
        {
            get { return sortingLayerID < s_SortingLayers.Count ? s_SortingLayers[sortingLayerID] : ""; }
            set { int i = s_SortingLayers.IndexOf(value); if (i < 0) { i = s_SortingLayers.Count; s_SortingLayers.Add(value); } sortingLayerID = i; }
        }

        /// <summary>World box: the drawn shape's local box placed by the transform (rotation ignored).</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Vector3 s = transform.lossyScale;
                Vector3 abs = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                return new Bounds(transform.position + Vector3.Scale(local.center, s), Vector3.Scale(local.size, abs));
            }
        }

        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        internal override Bounds LocalBounds() { return sprite ? sprite.bounds : base.LocalBounds(); }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text;
    }

    /// <summary>An orthographic camera over the Screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (2f * orthographicSize * aspect) * Screen.width + Screen.width / 2f, d.y / (2f * orthographicSize) * Screen.height + Screen.height / 2f, d.z);
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last given to Play.</summary>
        public string playedState { get; private set; }
        public void Play(string stateName) { playedState = stateName; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool m_Playing;
        float m_Started;

        /// <summary>True after Play until Stop, or until a clip that does not loop has run its length.</summary>
        public bool isPlaying { get { return m_Playing && (loop || (clip ? clip.length : 0f) > Time.time - m_Started); } }
        public void Play() { m_Playing = true; m_Started = Time.time; }
        public void Stop() { m_Playing = false; }
    }

    public class ParticleSystem : Component
    {
        public bool loop = true;
        public void Play() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
