// Stand-in for the Unity engine: Resources and TextAsset (files in Resources/ beside the program).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; }
        public string text { get; }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            this.bytes = bytes;
            using var reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true);
            text = reader.ReadToEnd();
        }
    }

    public static class Resources
    {
        /// <summary>Reads <c>Resources/&lt;path&gt;.*</c> beside the program (AppContext.BaseDirectory)
        /// as a TextAsset; null when missing or when another type is asked for.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string[] files = Array.FindAll(Directory.GetFiles(dir, Path.GetFileName(full) + ".*"), f => !f.EndsWith(".meta"));
            if (files.Length == 0) return null;
            Array.Sort(files, StringComparer.Ordinal);
            return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(files[0]));
        }

        public static void UnloadUnusedAssets() { }
    }
}
