// Stand-in for Unity's built-in components and assets that the game touches: physics bodies and
// colliders (state only, no solver), Animation (clips are art: nothing plays), ParticleSystem, renderers,
// materials, textures, audio (no device), text assets, and the UI's Text, Image and Button.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// velocity is only stored: no physics step moves the body, whereas Unity integrates it every
    /// fixed step.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        [SerializeField] bool m_IsKinematic;
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true, m_IsTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
    }

    public class BoxCollider : Collider { }
    public class MeshCollider : Collider { }

    public class Animation : Behaviour
    {
        /// <summary>
        /// isPlaying here is always false, and Play reports true without playing anything; Unity
        /// plays the named clip, reports isPlaying while it runs, and gives false when there is no
        /// clip to play.
        /// </summary>
        public bool isPlaying => false;
        public bool Play() => true;
        public bool Play(string animation) => true;
    }

    public class ParticleSystem : Component
    {
        float simulationSpeed = 1;
        public MainModule main => new MainModule(this);
        /// <summary>
        /// Simulate does nothing here; Unity advances the particles by t seconds.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) { }

        /// <summary>Like Unity's, a struct that writes through to its particle system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float simulationSpeed { get => system.simulationSpeed; set => system.simulationSpeed = value; }
        }
    }

    public class MeshRenderer : Component
    {
        [SerializeField] Material m_Material;
        bool instanced;
        public Material sharedMaterial { get => m_Material; set { m_Material = value; instanced = false; } }

        /// <summary>The first access makes this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    m_Material = new Material(m_Material);
                    instanced = true;
                }
                return m_Material;
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal Material() { }

        public Material(Material source)
        {
            name = source?.name;
            if (source == null) return;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetColor(string name, Color value) => colors[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
        public void SetTexture(string name, Texture value) => textures[name] = value;
    }

    public class Texture : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object { public string text { get; internal set; } }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = Color.white;
        public string text { get => m_Text; set => m_Text = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Image : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] float m_FillAmount = 1;
        public Color color { get => m_Color; set => m_Color = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }
}
