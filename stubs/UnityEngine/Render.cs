// Stand-in for Unity's engine (not Unity): camera, renderers, materials, textures, text, particles, animation and GUI (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        // Plain perspective projection at a 1280x720 aspect: x, y in 0..1 across the view, z = depth in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * v.z, w = h * (1280f / 720f);
            return new Vector3(0.5f + 0.5f * v.x / w, 0.5f + 0.5f * v.y / h, v.z);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        bool ownMaterial;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material sharedMaterial { get => m_Material; set { m_Material = value; ownMaterial = false; } }
        // Like Unity: the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial) { m_Material = m_Material != null ? new Material(m_Material) : new Material(); ownMaterial = true; }
                return m_Material;
            }
            set { m_Material = value; ownMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        [SerializeField] Texture m_MainTexture;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            m_MainTexture = source.m_MainTexture;
            colors = new Dictionary<string, Color>(source.colors);
        }
        public Texture mainTexture { get => m_MainTexture; set => m_MainTexture = value; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { ARGB32 = 5 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format and mipChain arguments are ignored, where Unity uses them to create the
        /// texture.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text; }
        public string text => m_Text;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        bool playing;
        public float duration { get => m_Duration; set => m_Duration = value; }
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        /// <summary>
        /// Play only sets a flag that stays until Stop. The system never finishes by itself after
        /// its duration, as a non-looping Unity system does.
        /// </summary>
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class Animation : Behaviour
    {
        bool playing;
        public bool isPlaying => playing;
        /// <summary>
        /// Play always reports success and plays no clip, where Unity returns false when there is
        /// no clip to play.
        /// </summary>
        public bool Play() { playing = true; return true; }
        public void Stop() { playing = false; }
    }

    public class AnimatorControllerParameter
    {
        public string name;
    }

    public struct AnimatorStateInfo
    {
        public float length, normalizedTime;
    }

    public class Animator : Behaviour
    {
        [SerializeField] List<string> parameterNames = new List<string>();
        float triggerTime = float.NegativeInfinity;

        /// <summary>The last trigger set (for the host and tests).</summary>
        public string LastTrigger { get; private set; }

        /// <summary>Declares a parameter of this animator's controller (the host builds controllers this way).</summary>
        public void AddParameter(string name) { parameterNames.Add(name); }

        public AnimatorControllerParameter[] parameters =>
            parameterNames.ConvertAll(n => new AnimatorControllerParameter { name = n }).ToArray();

        public void SetTrigger(string name) { LastTrigger = name; triggerTime = Time.time; }
        /// <summary>
        /// After Stop, and before any trigger, the state's normalizedTime comes out as Time.time
        /// minus negative infinity, which is positive infinity, where Unity reports a finite time
        /// for the current state.
        /// </summary>
        public void Stop() { triggerTime = float.NegativeInfinity; }

        // Every state is taken to last one second from the last trigger.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { length = 1f, normalizedTime = Time.time - triggerTime };
    }

    public class GUIStyle
    {
        public Font font;
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color contentColor { get; set; } = Color.white;

        /// <summary>Texts drawn with Label; the frame loop clears it before each frame's OnGUI calls.</summary>
        public static readonly List<string> Labels = new List<string>();

        public static void Label(Rect position, string text) { Labels.Add(text); }
    }
}
