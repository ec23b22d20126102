// Stand-in for the Unity engine (UnityEngine): renderers, materials, shaders, textures, sprites, lights, cameras, particles and text meshes, keeping the state the scripts set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        /// <summary>
        /// Any name gives a shader in this stub, made once per name and then reused, unlike Unity,
        /// where Find returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    /// <summary>A shader and a bag of named colours, floats and texture offsets.</summary>
    public class Material : Object
    {
        public Shader shader;
        internal Renderer owner; // the renderer that made this copy for itself
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }

        // A colour never set reads as white, a float as 0.
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetColor(string name, Color value) => colors[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0;
        public void SetFloat(string name, float value) => floats[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 o) ? o : Vector2.zero;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes the size from PNG or JPEG data; other data gives the engine's 8x8 "missing" image and false.</summary>
        public bool LoadImage(byte[] data)
        {
            int w = 0, h = 0;
            if (data != null && data.Length > 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                w = BigEndian(data, 16, 4);
                h = BigEndian(data, 20, 4);
            }
            else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
                // JPEG: walk the segments to a start-of-frame marker (C0-CF except C4, C8, CC).
                for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + BigEndian(data, i + 2, 2))
                {
                    int m = data[i + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        h = BigEndian(data, i + 5, 2);
                        w = BigEndian(data, i + 7, 2);
                        break;
                    }
                }
            bool ok = w > 0 && h > 0;
            width = ok ? w : 8;
            height = ok ? h : 8;
            return ok;
        }

        static int BigEndian(byte[] d, int at, int n)
        {
            int v = 0;
            for (int i = 0; i < n; i++) v = (v << 8) | d[at + i];
            return v;
        }
    }

    public class Sprite : Object { }

    /// <summary>
    /// Its materials: sharedMaterial(s) are the assets as given; material and materials are this renderer's
    /// own copies, made once on first access.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[0];

        public Material sharedMaterial
        {
            get => mats.Length > 0 ? mats[0] : null;
            set { var m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; m[0] = value; mats = m; }
        }
        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = (Material[])value.Clone(); }
        public Material material { get => Own(0); set => sharedMaterial = value; }
        public Material[] materials
        {
            get { for (int i = 0; i < mats.Length; i++) Own(i); return (Material[])mats.Clone(); }
            set => sharedMaterials = value;
        }

        // Copy-on-write: a clone of this renderer may hold the same array.
        Material Own(int i)
        {
            if (mats.Length == 0) mats = new[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } };
            Material m = mats[i];
            if (m == null || m.owner == this) return m;
            mats = (Material[])mats.Clone();
            return mats[i] = new Material(m) { name = m.name + " (Instance)", owner = this };
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public void SetPositions(Vector3[] positions)
        {
            var copy = (Vector3[])points.Clone();
            Array.Copy(positions, copy, Math.Min(positions.Length, copy.Length));
            points = copy;
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Camera : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets a flag here, with no particles emitted, and isPlaying stays true until
        /// Stop, whereas in Unity a system that does not loop stops playing on its own when its
        /// duration ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
    }
}
