// Stand-in for the Unity engine (not rebuilt here): assets read from plain files. Resources are the
// files of src/Resources copied beside the binaries: a prefab is a text file (.prefab: one line a
// GameObject, indented two spaces a level, with its components), a Sprite a PNG, an AudioClip a WAV.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>
    /// Holds only a name; the PNG's pixels are never read, where a Unity Sprite carries its texture
    /// and rect.
    /// </summary>
    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Internal here; Unity exposes length as a public read-only property.
        /// </summary>
        internal float length;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                if (LoadFile(file) is T asset) return asset;
            return null;
        }

        public static T[] LoadAll<T>(string path)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(LoadFile).OfType<T>().ToArray();
        }

        /// <summary>
        /// Frees nothing and the loaded cache keeps every asset; Unity unloads unreferenced assets
        /// and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        private static Object LoadFile(string file)
        {
            if (!loaded.TryGetValue(file, out Object asset))
                loaded[file] = asset = Assets.Read(Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), File.ReadAllBytes(file));
            return asset;
        }

        /// <summary>A sprite named by a prefab: the PNG of that name anywhere under Resources.</summary>
        internal static Sprite FindSprite(string name)
        {
            string file = Directory.GetFiles(Root, name + ".png", SearchOption.AllDirectories).FirstOrDefault();
            return file == null ? null : (Sprite)LoadFile(file);
        }
    }

    internal static class Assets
    {
        private static readonly Regex token = new Regex(@"inactive|tag=\S+|(\w+)(?:\(([^)]*)\))?");

        internal static Object Read(string name, string extension, byte[] data)
        {
            switch (extension.ToLowerInvariant())
            {
                case ".prefab": return Prefab(new StreamReader(new MemoryStream(data)).ReadToEnd());
                case ".png": return new Sprite { name = name };
                case ".wav": return new AudioClip { name = name, length = WavLength(data) };
                default: return null;
            }
        }

        /// <summary>Length in seconds from the header: the data chunk's size over the byte rate.</summary>
        private static float WavLength(byte[] wav)
        {
            int byteRate = BitConverter.ToInt32(wav, 28);
            for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
                if (wav[i] == 'd' && wav[i + 1] == 'a' && wav[i + 2] == 't' && wav[i + 3] == 'a')
                    return BitConverter.ToInt32(wav, i + 4) / (float)byteRate;
            return 0;
        }

        private static GameObject Prefab(string text)
        {
            var parents = new List<GameObject>();
            GameObject root = null;
            foreach (string line in text.Split('\n'))
            {
                string trimmed = line.Trim();
                if (trimmed.Length == 0 || trimmed.StartsWith("#")) continue;
                int depth = (line.Length - line.TrimStart().Length) / 2;
                int space = trimmed.IndexOf(' ');
                var go = new GameObject(space < 0 ? trimmed : trimmed.Substring(0, space), true);
                if (space >= 0) Components(go, trimmed.Substring(space + 1));
                if (depth > 0)
                {
                    go.transform.parentTransform = parents[depth - 1].transform;
                    parents[depth - 1].transform.children.Add(go.transform);
                }
                else root = go;
                if (parents.Count > depth) parents.RemoveRange(depth, parents.Count - depth);
                parents.Add(go);
            }
            return root;
        }

        private static void Components(GameObject go, string spec)
        {
            foreach (Match m in token.Matches(spec))
            {
                if (m.Value == "inactive") { go.activeSelf = false; continue; }
                if (m.Value.StartsWith("tag=")) { go.tag = m.Value.Substring(4); continue; }
                string type = m.Groups[1].Value, arg = m.Groups[2].Value;
                float[] n = type == "RectTransform" || type == "Canvas"
                    ? arg.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray() : null;
                switch (type)
                {
                    case "RectTransform":
                        var rt = (RectTransform)go.transform;
                        rt.localPosition = new Vector3(n[0], n[1]);
                        rt.sizeDelta = new Vector2(n[2], n[3]);
                        break;
                    case "Image": go.AddComponent<UI.Image>().sprite = arg.Length > 0 ? Resources.FindSprite(arg) : null; break;
                    case "Text": go.AddComponent<UI.Text>().text = arg; break;
                    case "Canvas": go.AddComponent<Canvas>().sortingOrder = (int)n[0]; break;
                    case "Animator":
                        Animator animator = go.AddComponent<Animator>();
                        if (arg.Length > 0)
                        {
                            animator.eventMethod = arg.Split('@')[0];
                            animator.eventTime = float.Parse(arg.Split('@')[1], CultureInfo.InvariantCulture);
                        }
                        break;
                    default: go.AddComponent(ComponentType(type)); break;
                }
            }
        }

        private static Type ComponentType(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in assembly.GetTypes())
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
            throw new ArgumentException("No component class " + name);
        }
    }
}
