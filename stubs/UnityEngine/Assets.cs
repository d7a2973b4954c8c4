// Stand-in for the Unity engine's asset loading (UnityEngine.Resources, ResourceRequest, AsyncOperation):
// assets the host registers by path, then files under Resources/ beside the running assembly
// (ScriptableObjects from JSON, AudioClips from .wav, other types as named placeholders).
// Own code written from the project's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        // Coroutines that yield an AsyncOperation resume once this is true.
        public bool isDone { get { return IsDoneNow(); } }

        /// <summary>
        /// Done at once here, whereas a Unity AsyncOperation stays not done until the engine
        /// finishes its work.
        /// </summary>
        internal virtual bool IsDoneNow() { return true; }
    }

    public class ResourceRequest : AsyncOperation
    {
        private readonly string path;
        private readonly Type type;
        private readonly int startFrame;
        private bool loaded;
        private Object loadedAsset;

        internal ResourceRequest(string path, Type type)
        {
            this.path = path;
            this.type = type;
            startFrame = Time.frameCount;
        }

        // Done from the frame after the request was made.
        internal override bool IsDoneNow() { return Time.frameCount > startFrame; }

        // Reading the asset early completes the load at once, as Unity does.
        public Object asset
        {
            get
            {
                if (!loaded)
                {
                    loadedAsset = Resources.Load(path, type);
                    loaded = true;
                }
                return loadedAsset;
            }
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, List<Object>> registered = new Dictionary<string, List<Object>>();
        private static readonly Dictionary<string, List<Object>> cache = new Dictionary<string, List<Object>>();

        /// <summary>Host API: makes an asset (e.g. a prefab built in code) loadable at path.
        /// A GameObject is taken out of the scene and kept as a prefab.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset == null) throw new ArgumentNullException(nameof(asset));
            GameObject go = asset as GameObject;
            if (go != null) Scene.MakePrefab(go);
            Add(registered, path, asset);
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // Nothing is loaded by this call: the file is read only when asset is first read, even
            // after isDone turns true, whereas Unity starts loading in the background as soon as
            // LoadAsync is called.
            return new ResourceRequest(path, typeof(T));
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            if (ReferenceEquals(assetToUnload, null)) return;
            if (assetToUnload is GameObject || assetToUnload is Component)
            {
                Debug.LogError("UnloadAsset may only be used on individual assets, not on GameObjects or Components");
                return;
            }
            // Unlike Unity, which frees the asset's memory, this only drops the object from the
            // cache, so a later Load of that path reads the file again unless the asset was
            // registered.
            foreach (List<Object> list in cache.Values) list.Remove(assetToUnload);
        }

        internal static void ResetState()
        {
            registered.Clear();
            cache.Clear();
        }

        internal static Object Load(string path, Type type)
        {
            if (path == null) return null;
            Object found = Find(registered, path, type) ?? Find(cache, path, type);
            if (found != null) return found;
            Object asset = LoadFile(path, type);
            if (asset != null) Add(cache, path, asset);
            return asset;
        }

        private static void Add(Dictionary<string, List<Object>> map, string path, Object asset)
        {
            List<Object> list;
            if (!map.TryGetValue(path, out list)) map[path] = list = new List<Object>();
            list.Remove(asset);
            list.Insert(0, asset);
        }

        private static Object Find(Dictionary<string, List<Object>> map, string path, Type type)
        {
            List<Object> list;
            if (!map.TryGetValue(path, out list)) return null;
            foreach (Object o in list)
                if (o != null && type.IsInstanceOfType(o)) return o;
            return null;
        }

        // ---- files under Resources/ ----

        private static readonly string[] audioExt = { ".wav" };
        private static readonly string[] dataExt = { ".asset", ".json" };

        private static Object LoadFile(string path, Type type)
        {
            string file = FindFile(path, type);
            if (file == null) return null;
            string name = Path.GetFileNameWithoutExtension(file);
            string ext = Path.GetExtension(file).ToLowerInvariant();

            // An untyped load (CreateObjectFromPrefab) takes a .prefab file as a prefab.
            Type make = type == typeof(Object) && ext == ".prefab" ? typeof(GameObject) : type;

            Object asset;
            // Unity loads the asset's real data, but here a ScriptableObject gets only its JSON
            // fields, an AudioClip only a name and a length taken from the WAV header, a
            // GameObject is a new one with just the file's name, abstract and Component types give
            // null, and other types give a default-constructed object.
            if (typeof(ScriptableObject).IsAssignableFrom(make))
                asset = LoadScriptableObject(file, make);
            else if (make == typeof(AudioClip))
                asset = new AudioClip(name, WavLength(file));
            else if (make == typeof(GameObject))
            {
                GameObject go = new GameObject(name);
                Scene.MakePrefab(go);
                asset = go;
            }
            else if (make.IsAbstract || typeof(Component).IsAssignableFrom(make))
                return null;
            else
                asset = (Object)Activator.CreateInstance(make, true);
            if (asset != null) asset.name = name;
            return asset;
        }

        // Resources/<path>.<ext>; among several, the extension that suits the type.
        private static string FindFile(string path, Type type)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            string stem = Path.GetFileName(full);
            if (!Directory.Exists(dir) || stem.Length == 0) return null;
            List<string> files = new List<string>();
            foreach (string f in Directory.GetFiles(dir, stem + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                    files.Add(f);
            if (files.Count == 0) return null;
            files.Sort(StringComparer.Ordinal);
            string[] preferred = type == typeof(AudioClip) ? audioExt
                : typeof(ScriptableObject).IsAssignableFrom(type) ? dataExt : null;
            if (preferred != null)
                foreach (string f in files)
                    if (Array.IndexOf(preferred, Path.GetExtension(f).ToLowerInvariant()) >= 0) return f;
            return files[0];
        }

        private static Object LoadScriptableObject(string file, Type type)
        {
            ScriptableObject obj = ScriptableObject.CreateInstance(type);
            string json = File.ReadAllText(file);
            if (json.Trim().Length > 0)
            {
                try
                {
                    JsonConvert.PopulateObject(json, obj, jsonSettings);
                }
                catch (JsonException e)
                {
                    Debug.LogError("Resources: cannot read " + file + ": " + e.Message);
                    return null;
                }
            }
            Serialization.FillNulls(obj);
            return obj;
        }

        private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new StringEnumConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };

        // Unity's serialized members: public fields and [SerializeField] fields (private ones of
        // base classes too), never properties, statics, readonly or [NonSerialized] fields.
        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                HashSet<string> names = new HashSet<string>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (names.Add(f.Name)) members.Add(f);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                p.Ignored = false;
                return p;
            }
        }

        // Length in seconds from a RIFF/WAVE header; 0 for a blank or unreadable file.
        private static float WavLength(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            if (b.Length < 12 || Tag(b, 0) != "RIFF" || Tag(b, 8) != "WAVE") return 0f;
            int channels = 0, rate = 0, bits = 0;
            long dataSize = -1;
            int pos = 12;
            while (pos + 8 <= b.Length)
            {
                string id = Tag(b, pos);
                long size = BitConverter.ToUInt32(b, pos + 4);
                int body = pos + 8;
                if (id == "fmt " && body + 16 <= b.Length)
                {
                    channels = BitConverter.ToUInt16(b, body + 2);
                    rate = BitConverter.ToInt32(b, body + 4);
                    bits = BitConverter.ToUInt16(b, body + 14);
                }
                else if (id == "data")
                {
                    dataSize = size;
                    break;
                }
                pos = (int)Math.Min(int.MaxValue, body + size + (size & 1));
            }
            double bytesPerSecond = (double)rate * channels * bits / 8.0;
            if (dataSize < 0 || bytesPerSecond <= 0) return 0f;
            return (float)(dataSize / bytesPerSecond);
        }

        private static string Tag(byte[] b, int at)
        {
            return System.Text.Encoding.ASCII.GetString(b, at, 4);
        }
    }
}
