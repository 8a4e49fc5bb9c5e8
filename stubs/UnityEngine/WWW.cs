// Stand-in for the Unity engine: WWW downloads (a local mirror folder, else a real HTTP GET).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// <c>new WWW(url)</c>: when GAME_WWW_ROOT names a folder and <c>&lt;root&gt;/&lt;host&gt;/&lt;path&gt;</c>
    /// exists, that file is the reply (read at once); otherwise a real GET runs in the background
    /// (timeout 10 s). <c>yield return www</c> waits until isDone. On failure <c>error</c> is set.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        volatile bool done;
        byte[] data_;
        string error_;

        public WWW(string url)
        {
            byte[] local = ReadMirror(url);
            if (local != null) { data_ = local; done = true; return; }
            Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage reply = await http.GetAsync(url);
                    if (reply.IsSuccessStatusCode) data_ = await reply.Content.ReadAsByteArrayAsync();
                    else error_ = (int)reply.StatusCode + " " + reply.ReasonPhrase;
                }
                catch (Exception e) { error_ = e.Message; }
                done = true;
            });
        }

        static byte[] ReadMirror(string url)
        {
            string root = Environment.GetEnvironmentVariable("GAME_WWW_ROOT");
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root)) return null;
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || string.IsNullOrEmpty(uri.Host)) return null;
            string path = Path.Combine(root, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public bool isDone => done;
        public string error => done ? error_ : null;
        public byte[] bytes => done ? data_ ?? new byte[0] : new byte[0];
        public string text => done && data_ != null ? new StreamReader(new MemoryStream(data_), System.Text.Encoding.UTF8, true).ReadToEnd() : "";
        public string data => text;

        /// <summary>A blank texture sized from the PNG header (8 x 8 when the reply is not a PNG).</summary>
        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G' && b[12] == 'I' && b[13] == 'H' && b[14] == 'D' && b[15] == 'R')
                    return new Texture2D(BigEndian(b, 16), BigEndian(b, 20));
                return new Texture2D(8, 8);
            }
        }

        static int BigEndian(byte[] b, int at) => (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];

    }
}
