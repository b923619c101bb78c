// Stand-in for the Unity engine (UnityEngine.dll): assets and storage. Text resources come from the
// project's Resources folder, missing art comes back as a blank placeholder of the kind asked,
// PlayerPrefs persist in a file, textures encode and decode real PNG (BigGustave), WWW does a real
// HTTP GET, and the device's movie player only reports what it would play.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using BigGustave;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format;
            Resize(width, height);
        }
        void Resize(int w, int h) { width = w; height = h; pixels = Enumerable.Repeat(new Color(1, 1, 1), w * h).ToArray(); }

        /// <summary>
        /// Out-of-range coordinates always clamp in this stub, where Unity clamps or repeats them
        /// by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Mathf.Min(Mathf.Max(y, 0), height - 1) * width + Mathf.Min(Mathf.Max(x, 0), width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color[] GetPixels(int x, int y, int w, int h)
        {
            var r = new Color[w * h];
            for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
            return r;
        }
        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
        /// <summary>
        /// Pixels live only in the array here, so Apply does nothing; Unity uploads them to the
        /// graphics card.
        /// </summary>
        public void Apply() { }

        /// Copies from the screen, which nothing renders into: it reads black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, Color.black);
        }

        static byte B(float f) => (byte)Mathf.Round(Mathf.Clamp01(f) * 255);
        public byte[] EncodeToPNG()
        {
            var png = PngBuilder.Create(width, height, format != TextureFormat.RGB24);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var c = GetPixel(x, y);
                    png.SetPixel(new Pixel(B(c.r), B(c.g), B(c.b), B(c.a), false), x, height - 1 - y);
                }
            return png.Save();
        }
        public bool LoadImage(byte[] data)
        {
            var png = Png.Open(data);
            Resize(png.Width, png.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            // Bad data throws from Png.Open here, where Unity's LoadImage returns false.
            return true;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// The folder that holds the project's Resources, copied beside the build.
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var o)) return o;
            string dir = Path.GetDirectoryName(Path.Combine(root, path)), file = Path.GetFileName(path);
            string found = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file) : null;
            // Any file found, image or not, comes back as a TextAsset in this stub, unlike Unity,
            // which loads the asset's own type.
            if (found != null) o = new TextAsset { name = file, text = File.ReadAllText(found) };
            else if (path.StartsWith("skins/")) o = new GUISkin { name = file };
            else if (path.StartsWith("audio/")) o = new AudioClip { name = file };
            else if (!path.StartsWith("data/") && path != "definitions" && file != "") o = new Texture2D(2, 2) { name = file };
            return loaded[path] = o;
        }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string from;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> P
        {
            get
            {
                if (prefs == null || from != File)
                {
                    from = File;
                    prefs = System.IO.File.Exists(from) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(from)) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }
        static string Get(string key, char type) => P.TryGetValue(key, out var v) && v[0] == type ? v.Substring(2) : null;

        public static bool HasKey(string key) => P.ContainsKey(key);
        public static void DeleteKey(string key) => P.Remove(key);
        public static int GetInt(string key) => int.TryParse(Get(key, 'i'), out var i) ? i : 0;
        public static void SetInt(string key, int value) => P[key] = "i:" + value;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, 's') ?? defaultValue;
        public static void SetString(string key, string value) => P[key] = "s:" + value;
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(P));
        }
    }

    public sealed class WWW
    {
        /// Sends every request through this proxy when set; tests point it at this machine.
        public static string proxy;
        readonly Task<byte[]> task;
        public WWW(string url)
        {
            var handler = new HttpClientHandler();
            if (proxy != null) handler.Proxy = new WebProxy(proxy);
            var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
            task = client.GetByteArrayAsync(url);
        }
        public bool isDone => task.IsCompleted;
        /// <summary>
        /// Progress jumps from 0 to 1 here; Unity reports the fraction downloaded.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public string error => !isDone ? null : task.IsCompletedSuccessfully ? null : task.Exception?.InnerException?.Message ?? "canceled";
        public byte[] bytes => isDone && error == null ? task.Result : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                try { t.LoadImage(bytes); } catch (Exception) { }
                return t;
            }
        }
    }

    public class AssetBundle : Object { }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

    public static class Handheld
    {
        /// The device plays the file full screen and returns when it ends; here it is reported.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Engine.Out.WriteLine("Handheld.PlayFullScreenMovie " + path);
            return true;
        }
    }
}
