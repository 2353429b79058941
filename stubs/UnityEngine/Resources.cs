// Stand-in for Unity's engine (not Unity): Resources, the assets the host registered by path and the text files of a folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // The folder whose .json and .txt files are text assets ("Levels/Level_00" is Levels/Level_00.json).
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static readonly List<KeyValuePair<string, Object>> registry = new List<KeyValuePair<string, Object>>();

        static string Norm(string path) => path.Replace('\\', '/').Trim('/');

        // Registers an asset under a path such as "Cars/Sedan"; a GameObject becomes an asset (no scene).
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject g) Engine.MakeAsset(g);
            registry.Add(new KeyValuePair<string, Object>(Norm(path), asset));
        }

        public static Object Load(string path)
        {
            path = Norm(path);
            foreach (var kv in registry) if (kv.Key == path) return kv.Value;
            foreach (var ext in new[] { ".json", ".txt" })
            {
                string file = Path.Combine(Folder, path + ext);
                if (!File.Exists(file)) continue;
                var text = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                registry.Add(new KeyValuePair<string, Object>(path, text));
                return text;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => As<T>(Load(path));

        // A component type gives the component on a GameObject asset (Load<Transform> gives its transform).
        static T As<T>(Object o) where T : Object =>
            o as T ?? (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T)) ? g.GetComponent<T>() : null);

        public static T[] LoadAll<T>(string path) where T : Object
        {
            path = Norm(path);
            string dir = Path.Combine(Folder, path);
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                    if (f.EndsWith(".json") || f.EndsWith(".txt"))
                        Load(Path.ChangeExtension(Path.GetRelativePath(Folder, f), null));
            var found = new List<T>();
            foreach (var kv in registry)
                if ((path.Length == 0 || kv.Key.StartsWith(path + "/")) && As<T>(kv.Value) is T t) found.Add(t);
            return found.ToArray();
        }

        // Scene objects (inactive too) and assets.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var list in new[] { Engine.objs, Engine.assets })
                foreach (var g in list)
                {
                    if (g.dead) continue;
                    if (g is T gt) found.Add(gt);
                    foreach (var c in g.comps) if (c is T ct) found.Add(ct);
                }
            foreach (var kv in registry)
                if (kv.Value is T t && !(t is GameObject) && !(t is Component) && !found.Contains(t)) found.Add(t);
            return found.ToArray();
        }
    }
}
