// Stand-in for the Unity engine (UnityEngine): Resources, reading the folder Resources beside the program (a .wav is an AudioClip, text is a TextAsset), and TextAsset, ScriptableObject. Written from what the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class TextAsset : Object
    {
        internal TextAsset(string name, string text) { this.name = name; this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The asset at that path (without extension, any case, as the engine matches it) under Resources, or null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!Directory.Exists(Root)) return null;
            foreach (string file in Directory.GetFiles(Root, "*", SearchOption.AllDirectories).OrderBy(f => f))
            {
                string rel = Path.ChangeExtension(Path.GetRelativePath(Root, file), null).Replace('\\', '/');
                if (string.Equals(rel, path, StringComparison.OrdinalIgnoreCase) && Read(file) is T asset) return asset;
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };

        internal static void Reset() => loaded.Clear();

        static Object Read(string file)
        {
            if (loaded.TryGetValue(file, out Object o)) return o;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".wav": o = AudioClip.FromWav(name, File.ReadAllBytes(file)); break;
                case ".txt": case ".json": o = new TextAsset(name, File.ReadAllText(file)); break;
                default: return null;
            }
            return loaded[file] = o;
        }
    }
}
