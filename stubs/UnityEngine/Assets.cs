// Part of the stand-in for the Unity engine: the assets. TextAsset, Texture/Texture2D (sizes read
// from PNG/JPEG data, no pixels kept), Sprite, Material and Shader properties (state only), Font
// with plain character widths, AnimationCurve (linear between keys), and the scene components
// that only hold state here (Camera, AudioListener, AudioSource, Renderer, LineRenderer,
// BoxCollider); AudioClip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset(string text)
        {
            m_Text = text ?? "";
        }

        public string text => m_Text;
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        [NonSerialized] private IntPtr m_NativePtr;
        private static long s_NextNativePtr = 1;

        public int width => m_Width;
        public int height => m_Height;

        /// <summary>No GPU here: a distinct, stable non-zero number per texture.</summary>
        public IntPtr GetNativeTexturePtr()
        {
            if (m_NativePtr == IntPtr.Zero)
            {
                m_NativePtr = new IntPtr(s_NextNativePtr++);
            }
            return m_NativePtr;
        }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        /// <summary>Reads the size of PNG or JPEG data; false (size unchanged) for anything else.</summary>
        internal bool LoadImage(byte[] data)
        {
            if (ImageSize(data, out int w, out int h))
            {
                m_Width = w;
                m_Height = h;
                return true;
            }
            // Unity shows a red "?" 8x8 texture for data it can't decode.
            m_Width = 8;
            m_Height = 8;
            return false;
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        private static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null)
            {
                return false;
            }
            // PNG: signature, then the IHDR chunk with big-endian width and height.
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            // JPEG: walk the segments to a start-of-frame marker.
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    int marker = d[i + 1];
                    int length = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }
    }

    /// <summary>Missing art: a sprite is only its name (Resources gives placeholders).</summary>
    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }
    }

    /// <summary>Shader properties as plain state: colours, floats, ints and textures by name.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
            m_Props["_Color"] = Color.white;
            m_Props["_MainTex"] = null;
        }

        internal Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Props = new Dictionary<string, object>(source.m_Props);
            renderQueue = source.renderQueue;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }

        private Shader shader;

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
        public int renderQueue { get; set; } = 2000;

        /// <summary>True for _Color, _MainTex and any property set on this material.</summary>
        public bool HasProperty(string name) => m_Props.ContainsKey(name);

        public void SetColor(string name, Color value) => m_Props[name] = value;
        private Color GetColor(string name) => m_Props.TryGetValue(name, out object v) && v is Color c ? c : default(Color);
        public void SetFloat(string name, float value) => m_Props[name] = value;
        public float GetFloat(string name) => m_Props.TryGetValue(name, out object v) && v is float f ? f : (v is int i ? i : 0f);
        public void SetInt(string name, int value) => m_Props[name] = value;
        public void SetTexture(string name, Texture value) => m_Props[name] = value;
        public Texture GetTexture(string name) => m_Props.TryGetValue(name, out object v) ? v as Texture : null;
    }

    public struct CharacterInfo
    {
        /// <summary>Horizontal advance in pixels.</summary>
        public int advance;
    }

    /// <summary>A font by names and size; a character is half the size wide when ASCII, the size otherwise.</summary>
    public sealed class Font : Object
    {
        private int m_Size;

        internal Font(string name)
        {
            this.name = name;
        }

        public string[] fontNames { get; private set; } = { "Arial" };

        public static Font CreateDynamicFontFromOSFont(string[] fontnames, int size)
        {
            return new Font(fontnames != null && fontnames.Length > 0 ? fontnames[0] : "Arial")
            {
                fontNames = fontnames ?? new string[0],
                m_Size = size
            };
        }

        public void RequestCharactersInTexture(string characters)
        {
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info)
        {
            info = new CharacterInfo { advance = (int)Math.Round(CharWidth(ch, m_Size)) };
            return true;
        }

        internal static float CharWidth(char ch, float size) => ch < 128 ? size * 0.5f : size;
    }

    /// <summary>A key of an AnimationCurve: the value at a time.</summary>
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>Evaluates linearly between keys, holding the end values outside them (0 when empty).</summary>
    [Serializable]
    public sealed class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Keys = new Keyframe[0];

        internal AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>Set by the prefab loader ("keys": [{"time":0,"value":0}, …]).</summary>
        private Keyframe[] keys
        {
            get => (Keyframe[])m_Keys.Clone();
            set
            {
                m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public float Evaluate(float time)
        {
            if (m_Keys == null || m_Keys.Length == 0)
            {
                return 0f;
            }
            if (time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            for (int i = 1; i < m_Keys.Length; i++)
            {
                if (time <= m_Keys[i].time)
                {
                    Keyframe a = m_Keys[i - 1];
                    Keyframe b = m_Keys[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return m_Keys[m_Keys.Length - 1].value;
        }
    }

    public sealed class Camera : Behaviour
    {
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public class Renderer : Component
    {
        private Material m_SharedMaterial;
        [NonSerialized] private bool m_Instanced;

        public int sortingOrder { get; set; }

        /// <summary>This renderer's own copy of its material, made on first use, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!m_Instanced)
                {
                    m_SharedMaterial = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material((Shader)null);
                    m_Instanced = true;
                }
                return m_SharedMaterial;
            }
            set
            {
                m_SharedMaterial = value;
                m_Instanced = true;
            }
        }

        public Material sharedMaterial
        {
            get => m_SharedMaterial;
            set
            {
                m_SharedMaterial = value;
                m_Instanced = false;
            }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public void SetPosition(int index, Vector3 position)
        {
        }
    }

    public sealed class BoxCollider : Component
    {
    }

    /// <summary>A sound: missing art, so only a name.</summary>
    public sealed class AudioClip : Object
    {
    }

    /// <summary>Nothing sounds here.</summary>
    public sealed class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
