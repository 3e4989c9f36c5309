// Stand-in for Unity's Resources, ResourceRequest, TextAsset, Sprite and AudioClip: reads the Resources folder next to the build (.json/.txt text, .png sprites, .wav clips).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }

        internal static AudioClip FromWav(string name, byte[] b)
        {
            var clip = new AudioClip { name = name };
            int byteRate = 0;
            for (int pos = 12; pos + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(b, pos + 16);
                else if (id == "data" && byteRate > 0) { clip.length = (float)size / byteRate; break; }
                pos += 8 + size + (size & 1);
            }
            return clip;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly string[] extensions = { ".json", ".txt", ".png", ".wav" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load<Object>(path); }
        public static T Load<T>(string path) where T : Object
        {
            foreach (string ext in extensions)
                if (File.Exists(Path.Combine(Root, path + ext)) && FromFile(Path.Combine(Root, path + ext)) is T t) return t;
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = new List<T>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                var files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                files.Sort(Natural);
                foreach (string f in files)
                    if (Array.IndexOf(extensions, Path.GetExtension(f)) >= 0 && FromFile(f) is T t) found.Add(t);
            }
            else if (Load<T>(path) is T one) found.Add(one);
            return found.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // The asset is loaded synchronously and the request is done at once, unlike Unity,
            // where it finishes over later frames.
            return new ResourceRequest { asset = Load<T>(path), isDone = true, progress = 1 };
        }

        /// <summary>
        /// Nothing is unloaded and the file cache keeps every asset, unlike Unity, which frees
        /// assets nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }

        static Object FromFile(string file)
        {
            if (cache.TryGetValue(file, out Object o)) return o;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file))
            {
                // The image is not read, so the sprite has only a name, unlike Unity, where it
                // carries a texture and rect.
                case ".png": o = new Sprite(name); break;
                case ".wav": o = AudioClip.FromWav(name, File.ReadAllBytes(file)); break;
                default: o = new TextAsset(File.ReadAllText(file)) { name = name }; break;
            }
            return cache[file] = o;
        }

        static int Natural(string a, string b)
        {
            int i = 0, j = 0;
            while (i < a.Length && j < b.Length)
            {
                if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
                {
                    int si = i, sj = j;
                    while (i < a.Length && char.IsDigit(a[i])) i++;
                    while (j < b.Length && char.IsDigit(b[j])) j++;
                    int c = decimal.Parse(a.Substring(si, i - si)).CompareTo(decimal.Parse(b.Substring(sj, j - sj)));
                    if (c != 0) return c;
                }
                else if (a[i] != b[j]) return a[i].CompareTo(b[j]);
                else { i++; j++; }
            }
            return (a.Length - i).CompareTo(b.Length - j);
        }

        internal static void Reset() { cache.Clear(); }
    }
}
