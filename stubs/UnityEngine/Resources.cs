// Stand-in for UnityEngine.Resources and TextAsset: a TextAsset is read from Resources/<path>.csv or
// .txt beside the game's assembly (null when there is none); art and prefabs are blank placeholders.
// A prefab named after one of the game's scripts holds that script, as the missing prefab did.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (loaded.TryGetValue(key, out var asset)) return (T)asset;
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                foreach (var ext in new[] { ".csv", ".txt" })
                    if (File.Exists(file + ext)) asset = new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
                if (asset == null) return null;
            }
            else if (typeof(T) == typeof(GameObject))
            {
                var prefab = new GameObject(Path.GetFileName(path), true) { isPlaceholder = true };
                var script = typeof(Resources).Assembly.GetType(prefab.name);
                if (script != null && typeof(MonoBehaviour).IsAssignableFrom(script)) prefab.AddComponent(script);
                asset = prefab;
            }
            else asset = (Object)Activator.CreateInstance(typeof(T), true);
            asset.name = Path.GetFileName(path);
            loaded[key] = asset;
            return (T)asset;
        }

        internal static void Reset() => loaded.Clear();
    }
}
