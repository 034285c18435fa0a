// Stand-in for the engine's rendering, physics, sound, animation and asset loading. Rendering holds
// values only; images are decoded and encoded for real (StbImageSharp, StbImageWriteSharp).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> all = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Any name gives a shader here, created and cached on first request; Unity's
            // Shader.Find returns null for a shader it does not have.
            if (!all.TryGetValue(name, out var s)) all[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader.name; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
        }
        public void SetColor(string property, Color c) => colors[property] = c;
        public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : Color.black;
        public void SetTexture(string property, Texture t) => textures[property] = t;
        public Texture GetTexture(string property) => textures.TryGetValue(property, out var t) ? t : null;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        internal byte[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new byte[width * height * 4]; }
        /// <summary>Decodes a PNG or JPEG into this texture; false, and the texture unchanged, when the bytes are no image.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                var img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = img.Width; height = img.Height; pixels = img.Data;
                return true;
            }
            catch (Exception) { return false; }
        }
        public byte[] EncodeToPNG()
        {
            using var ms = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
    }

    public class RenderTexture : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot argument is dropped here; Unity keeps it as the sprite's pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture ? texture.name : "" };
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        bool[] instanced = new bool[0];
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set { m_Materials = (Material[])value.Clone(); instanced = new bool[value.Length]; }
        }
        /// <summary>Reading gives this renderer its own copy of the material, made once.</summary>
        public Material material
        {
            get => m_Materials.Length == 0 ? null : Instance(0);
            set { if (m_Materials.Length == 0) sharedMaterials = new Material[1]; m_Materials[0] = value; instanced[0] = true; }
        }
        /// <summary>Reading gives this renderer's own copies; setting makes the given materials its own.</summary>
        public Material[] materials
        {
            get => Enumerable.Range(0, m_Materials.Length).Select(Instance).ToArray();
            set { sharedMaterials = value; instanced = Enumerable.Repeat(true, value.Length).ToArray(); }
        }
        Material Instance(int i)
        {
            if (instanced.Length != m_Materials.Length) instanced = new bool[m_Materials.Length];
            if (!instanced[i] && m_Materials[i] != null)
                m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
            instanced[i] = true;
            return m_Materials[i];
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class ParticleSystem : Component { }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        /// <summary>The ray against a unit box around the object, scaled by its world scale.</summary>
        internal bool Hit(Ray ray, out float distance)
        {
            distance = 0;
            var inv = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale).inverse;
            Vector3 o = inv.MultiplyPoint3x4(ray.origin), d = inv.MultiplyVector(ray.direction);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9) { if (Math.Abs(os[i]) > 0.5f) return false; continue; }
                float a = (-0.5f - os[i]) / ds[i], b = (0.5f - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(a, b)); tmax = Math.Min(tmax, Math.Max(a, b));
            }
            if (tmax < Math.Max(tmin, 0)) return false;
            // A ray that starts inside the box hits it at distance 0 here, while Unity's raycast
            // does not report colliders that contain its origin.
            var local = o + d * Math.Max(tmin, 0);
            distance = Vector3.Distance(ray.origin, Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale).MultiplyPoint3x4(local));
            return true;
        }
    }
    public class BoxCollider : Collider { }
    /// <summary>
    /// MeshCollider tests the same unit box as BoxCollider, scaled by world scale, while Unity
    /// tests against the mesh; a BoxCollider here also has no size or centre.
    /// </summary>
    public class MeshCollider : Collider { }

    public static class Physics
    {
        /// <summary>The nearest active, enabled collider that the ray meets within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            bool found = false;
            foreach (var c in Host.All<Collider>())
            {
                if (!c.enabled || !c.Hit(ray, out var d) || d > maxDistance || (found && d >= hit.distance)) continue;
                hit = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
                found = true;
            }
            return found;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        Vector3 Direction(Vector3 p)
        {
            float t = (float)Math.Tan(fieldOfView * Math.PI / 360);
            return new Vector3((2 * p.x / Screen.width - 1) * t * Screen.width / Screen.height, (2 * p.y / Screen.height - 1) * t, 1);
        }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position, transform.rotation * Direction(p));
        /// <summary>z is the distance in front of the camera along its view axis.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation * (Direction(p) * p.z);
    }

    public class AnimationClip : Object { }
    public struct AnimatorClipInfo { public AnimationClip clip; }
    public class AnimationState
    {
        internal Animation owner;
        internal string clip;
        public float normalizedTime => owner.playing == clip ? (Time.time - owner.started) / owner.length : 0;
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Every clip of an Animation shares this one length, so normalizedTime reaches 1 after one
        /// second by default; in Unity it follows each clip's own length.
        /// </summary>
        public float length = 1;
        internal string playing;
        internal float started;
        /// <summary>
        /// Any clip name plays here and true always comes back; Unity returns false when the
        /// Animation has no clip of that name.
        /// </summary>
        public bool Play(string clip)
        {
            playing = clip; started = Time.time;
            Debug.Print($"[play] {name}: {clip}");
            return true;
        }
        public AnimationState this[string clip] => new AnimationState { owner = this, clip = clip };
    }

    /// <summary>Without a controller: the current clip is what the prefab sets; each trigger is printed.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public string currentClip = "Stay";
        public void SetTrigger(string trigger)
        {
            Debug.Print($"[trigger] {name}: {trigger}");
        }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) =>
            new[] { new AnimatorClipInfo { clip = new AnimationClip { name = currentClip } } };
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
        /// <summary>A PCM WAV file: the length comes from its header.</summary>
        internal static AudioClip FromWav(string name, byte[] b)
        {
            int channels = BitConverter.ToInt16(b, 22), rate = BitConverter.ToInt32(b, 24), bits = BitConverter.ToInt16(b, 34);
            int data = 12;
            while (data + 8 <= b.Length && System.Text.Encoding.ASCII.GetString(b, data, 4) != "data") data += 8 + BitConverter.ToInt32(b, data + 4);
            int size = data + 8 <= b.Length ? BitConverter.ToInt32(b, data + 4) : 0;
            return Create(name, size / (channels * bits / 8), channels, rate, false);
        }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public static class AudioListener { public static float volume = 1; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true, spatialize;
        public float volume = 1, pitch = 1, spatialBlend, minDistance = 1, maxDistance = 500;
        public AudioRolloffMode rolloffMode;
        bool playing;
        float until;
        public bool isPlaying => playing && clip != null && (loop || Time.realtimeSinceStartup < until);
        public void Play()
        {
            if (clip == null) return;
            playing = true; until = Time.realtimeSinceStartup + clip.length;
            Debug.Print($"[sound] {name}: play {clip.name}{(loop ? " (loop)" : "")}");
        }
        public void Stop()
        {
            if (playing) Debug.Print($"[sound] {name}: stop");
            playing = false;
        }
        public void Pause()
        {
            if (isPlaying) Debug.Print($"[sound] {name}: pause {clip.name}");
            playing = false;
        }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
            Debug.Print($"[sound] {name}: one-shot {clip.name}");
        }
    }

    public static class Resources
    {
        internal static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        /// <summary>Image files give textures, WAV files clips, JSON files a ScriptableObject of type T; null where missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (loaded.TryGetValue(path, out var o)) return o as T;
            string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(root, path)))
                ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(root, path)), Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            object asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".wav": asset = AudioClip.FromWav(path, File.ReadAllBytes(file)); break;
                case ".json":
                    asset = Fill(typeof(T), JsonDocument.Parse(File.ReadAllText(file)).RootElement);
                    ((Object)asset).name = path;
                    break;
                default:
                    var t = new Texture2D(2, 2) { name = path };
                    t.LoadImage(File.ReadAllBytes(file));
                    asset = t;
                    break;
            }
            loaded[path] = asset;
            return asset as T;
        }

        static object Fill(Type type, JsonElement e)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(type) && e.ValueKind == JsonValueKind.String)
                return typeof(Resources).GetMethod(nameof(Load)).MakeGenericMethod(type).Invoke(null, new object[] { e.GetString() });
            if (type == typeof(string)) return e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type.IsPrimitive) return Convert.ChangeType(e.GetDouble(), type);
            if (type.IsArray)
            {
                var items = e.EnumerateArray().Select(x => Fill(type.GetElementType(), x)).ToArray();
                var arr = Array.CreateInstance(type.GetElementType(), items.Length);
                Array.Copy(items, arr, items.Length);
                return arr;
            }
            var obj = Activator.CreateInstance(type, true);
            foreach (var p in e.EnumerateObject())
            {
                var f = type.GetField(p.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (f != null) f.SetValue(obj, Fill(f.FieldType, p.Value));
            }
            return obj;
        }
    }

    public class AssetBundle : Object
    {
        string[] names;
        /// <summary>The bundle file names its assets, one a line; they are the prefabs the host registered.</summary>
        public static AssetBundle LoadFromFile(string path) =>
            new AssetBundle { name = Path.GetFileName(path), names = File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l != "").ToArray() };
        public Object[] LoadAllAssets() => names.Where(Host.prefabs.ContainsKey).Select(n => (Object)Host.prefabs[n]).ToArray();
        /// <summary>
        /// Does nothing here; in Unity, Unload frees the bundle, and with true it also destroys the
        /// assets loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
