// Stand-in for the Unity engine: Resources (prefabs the host registers, blank placeholders for
// missing art, text files under the output's Resources folder), TextAsset, JsonUtility, audio,
// particles, renderers and the other assets the game hands around. Nothing is drawn; audio that
// plays is written to the console as a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class Material : Object
    {
        [SerializeField] private Color mColor = Color.white;
        public Material() { }
        /// <summary>
        /// Copies only the name and colour of the source, unlike Unity, which copies the whole
        /// material with its shader and every property.
        /// </summary>
        public Material(Material source) { name = source.name; mColor = source.mColor; }
        public Color color { get { return mColor; } set { mColor = value; } }
    }

    public class Font : Object { }
    public class Mesh : Object { }
    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// Width, height and depth are ignored and nothing is allocated, unlike Unity, which keeps
        /// them as the texture's size and depth.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material[] mSharedMaterials = new Material[0];
        private Material[] mMaterials;

        public Material[] sharedMaterials { get { return mSharedMaterials; } set { mSharedMaterials = value; mMaterials = null; } }

        public Material[] materials
        {
            get
            {
                // Each copy keeps the shared material's name, unlike Unity, which appends "
                // (Instance)" to the names of its instances.
                if (mMaterials == null) mMaterials = mSharedMaterials.Select(m => new Material(m)).ToArray();
                return mMaterials;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Cloth : Component
    {
        public Vector3 externalAcceleration { get; set; }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second unless the host sets length, unlike Unity, where length is
        /// read-only and comes from the audio data.
        /// </summary>
        [SerializeField] private float mLength = 1.0f;
        public float length { get { return mLength; } set { mLength = value; } }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip mClip;
        [SerializeField] private bool mLoop;
        [SerializeField] private float mVolume = 1.0f;
        private float mEndTime = -1.0f;

        public AudioClip clip { get { return mClip; } set { mClip = value; } }
        public bool loop { get { return mLoop; } set { mLoop = value; } }
        public float volume { get { return mVolume; } set { mVolume = value; } }
        public bool isPlaying { get { return mEndTime >= 0.0f && (mLoop || Time.time < mEndTime); } }

        public void Play()
        {
            if (mClip == null) return;
            mEndTime = Time.time + mClip.length;
            Speak(mClip, mVolume, mLoop);
        }

        public void Stop() { mEndTime = -1.0f; }

        public void PlayOneShot(AudioClip one_shot, float volume_scale = 1.0f)
        {
            if (one_shot != null) Speak(one_shot, mVolume * volume_scale, false);
        }

        private static void Speak(AudioClip played, float played_volume, bool is_loop)
        {
            Console.WriteLine("[sound] " + played.name + (played_volume != 1.0f ? " volume " + played_volume.ToString("0.##") : "") + (is_loop ? " (loop)" : ""));
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play(bool with_children = true)
        {
            foreach (var p in Targets(with_children)) p.isPlaying = true;
        }

        public void Stop(bool with_children = true)
        {
            foreach (var p in Targets(with_children)) p.isPlaying = false;
        }

        private ParticleSystem[] Targets(bool with_children) { return with_children ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();

        /// <summary>Host side: registers an asset (a prefab is taken out of the scene) under a path.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) World.MarkAsset(go);
            sAssets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (sAssets.TryGetValue(path, out var asset)) return asset as T;
            if (typeof(T) == typeof(TextAsset))
            {
                var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
            }
            // An unregistered GameObject or AudioClip path yields a new placeholder or silent
            // named clip, and it is registered so later loads return the same object, unlike
            // Unity, which returns null. Other types still give null.
            if (typeof(T) == typeof(GameObject)) asset = Placeholder(Path.GetFileName(path));
            else if (typeof(T) == typeof(AudioClip)) asset = new AudioClip { name = Path.GetFileName(path) };
            else return null;
            Register(path, asset);
            return asset as T;
        }

        internal static void Clear() { sAssets.Clear(); }

        private static GameObject Placeholder(string placeholder_name)
        {
            var go = new GameObject(placeholder_name);
            go.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "blank" } };
            go.AddComponent<Animator>();
            return go;
        }
    }

    /// <summary>Unity's rules: public or [SerializeField] fields, enums as numbers, no dictionaries.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj, bool pretty_print = false)
        {
            return Write(obj, obj.GetType()).ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = pretty_print });
        }

        public static T FromJson<T>(string json) { return (T)Read(JsonNode.Parse(json), typeof(T)); }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(World.IsSerialized));
            }
            return list;
        }

        private static JsonNode Write(object value, Type type)
        {
            // A null field is written as JSON null, unlike Unity, which writes a
            // default-constructed object for a null field of a serializable class.
            if (value == null) return null;
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt32(value));
            if (value is string text) return JsonValue.Create(text);
            if (value is bool flag) return JsonValue.Create(flag);
            if (value is float single) return JsonValue.Create(single);
            if (type.IsPrimitive) return JsonValue.Create(Convert.ToDouble(value));
            if (value is IList list)
            {
                var array = new JsonArray();
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                foreach (var item in list) array.Add(Write(item, element));
                return array;
            }
            var node = new JsonObject();
            foreach (var field in Fields(type)) node[field.Name] = Write(field.GetValue(value), field.FieldType);
            return node;
        }

        private static object Read(JsonNode node, Type type)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<int>());
            if (type == typeof(string)) return node.GetValue<string>();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type);
            if (type.IsArray)
            {
                var items = node.AsArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (var i = 0; i < items.Count; ++i) array.SetValue(Read(items[i], type.GetElementType()), i);
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in node.AsArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
                return list;
            }
            var obj = Activator.CreateInstance(type, true);
            var json = node.AsObject();
            foreach (var field in Fields(type))
            {
                if (json.TryGetPropertyValue(field.Name, out var child)) field.SetValue(obj, Read(child, field.FieldType));
            }
            return obj;
        }
    }
}
