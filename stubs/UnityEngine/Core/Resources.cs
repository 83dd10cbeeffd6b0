// Stands in for UnityEngine.Resources and UnityEngine.TextAsset: text from the shipped Resources folder, prefabs
// from EngineHost.RegisterPrefab, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
    public class TextAsset : Object {
        byte[] m_Bytes = new byte[0];

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text {
            get {
                using (StreamReader reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) {
                    return reader.ReadToEnd();
                }
            }
        }

        public override string ToString() { return text; }
    }

    public static class Resources {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ClearCache() { s_Cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance) {
            Type type = systemTypeInstance;
            GameObject prefab = EngineHost.GetPrefab(path);
            if (type == typeof(GameObject)) return prefab;
            if (typeof(Component).IsAssignableFrom(type)) return prefab != null ? prefab.GetComponent(type) : null;
            if (type == typeof(Object)) {
                if (prefab != null) return prefab;
                return LoadText(path);
            }
            if (type == typeof(TextAsset)) return LoadText(path);
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            // art: a blank placeholder of the asked type, named by its path
            string key = type.FullName + ":" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached) return cached;
            // A path with no asset behind it still yields a new blank object of the asked type,
            // cached per type and path, where Unity's Resources.Load returns null.
            Object art = (Object)Activator.CreateInstance(type);
            art.name = path;
            s_Cache[key] = art;
            return art;
        }

        static TextAsset LoadText(string path) {
            string key = "text:" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached) return (TextAsset)cached;
            string file = FindFile(path);
            if (file == null) return null;
            TextAsset asset = new TextAsset(File.ReadAllBytes(file));
            asset.name = Path.GetFileNameWithoutExtension(file);
            s_Cache[key] = asset;
            return asset;
        }

        static string FindFile(string path) {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string dir = Path.GetDirectoryName(path.Replace('\\', '/'));
            string name = Path.GetFileName(path);
            string folder = string.IsNullOrEmpty(dir) ? root : Path.Combine(root, dir);
            if (!Directory.Exists(folder)) return null;
            string loose = null;
            foreach (string f in Directory.GetFiles(folder)) {
                if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                string n = Path.GetFileNameWithoutExtension(f);
                if (n == name) return f;
                if (loose == null && string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) loose = f;
            }
            return loose;
        }
    }
}
