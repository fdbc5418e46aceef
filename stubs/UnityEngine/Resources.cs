// Stand-in for the UnityEngine library: Resources.Load and the assets it gives (TextAsset,
// AudioClip, Texture, Texture2D, prefab GameObjects), read from the Resources folder next to the game.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() { return text; }
    }

    public class AudioClip : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

        internal static void ClearCache() { sCache.Clear(); }

        /// <summary>
        /// The file Resources/PATH.* : .xml/.txt give a TextAsset, .wav an AudioClip, .png a Texture2D,
        /// .prefab a GameObject template carrying the scripts named in it (one type name a line); else null.
        /// </summary>
        public static Object Load(string path)
        {
            Object asset;
            if (sCache.TryGetValue(path, out asset) && Object.Alive(asset)) return asset;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, file + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(f) != file) continue;
                asset = Make(f, file);
                if (asset == null) continue;
                asset.name = file;
                sCache[path] = asset;
                return asset;
            }
            return null;
        }

        static Object Make(string file, string name)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".xml": case ".txt": return new TextAsset { text = File.ReadAllText(file) };
                // A .wav or .png gives an AudioClip or Texture2D holding no sound or pixel data,
                // unlike Unity, which loads the file's content into the asset.
                case ".wav": return new AudioClip();
                case ".png": return new Texture2D();
                case ".prefab":
                    var go = new GameObject(name, true);
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string typeName = line.Trim();
                        if (typeName.Length == 0) continue;
                        Type t = FindType(typeName);
                        if (t == null) Debug.LogWarning("Prefab " + name + ": no type " + typeName);
                        else go.AddComponent(t);
                    }
                    return go;
            }
            return null;
        }

        internal static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(name);
                if (t != null) return t;
            }
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types) if (t != null && t.Name == name) return t;
            }
            return null;
        }
    }
}
