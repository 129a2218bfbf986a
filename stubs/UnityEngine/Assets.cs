// Stand-in for the Unity engine's assets: Resources.Load from src/Resources and then
// stubs/Assets/Resources (a .txt file loads as a TextAsset, a .prefab description as a prefab),
// blank placeholders for the missing art named in stubs/Assets/Art/*.list, and textures whose PNG
// work is handed to StbImageSharp and StbImageWriteSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            // The old pixels are dropped and the new ones start zeroed, as transparent black,
            // whereas Unity leaves a resized texture's contents undefined.
            pixels = new Color[width * height];
            return true;
        }
        /// <summary>
        /// Does nothing here, whereas Unity's Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>Replaces the texture with a decoded PNG; rows run from the bottom, as in Unity.</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            Resize(img.Width, img.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
                }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            byte[] rgba = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    int i = ((height - 1 - y) * width + x) * 4;
                    rgba[i] = ToByte(c.r); rgba[i + 1] = ToByte(c.g); rgba[i + 2] = ToByte(c.b); rgba[i + 3] = ToByte(c.a);
                }
            using (MemoryStream ms = new MemoryStream())
            {
                new ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }
        static byte ToByte(float v) { return (byte)Math.Round(Mathf.Clamp01(v) * 255f); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        /// <summary>
        /// pivot and pixelsPerUnit are ignored here, whereas a Unity sprite keeps them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
                throw new ArgumentException("Could not create sprite: the rectangle lies outside the texture");
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public class Shader : Object
    {
        /// <summary>The shaders the game's stand-in assets name, one a line, in stubs/Assets/Art/shaders.list.</summary>
        public static Shader Find(string name)
        {
            return Resources.Listed("shaders", name) ? new Shader { name = name } : null;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }
    }

    public class AudioClip : Object { }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly Dictionary<string, HashSet<string>> lists = new Dictionary<string, HashSet<string>>();

        static IEnumerable<string> Folders()
        {
            yield return Path.Combine(Engine.Root, "src", "Resources");
            yield return Path.Combine(Engine.Root, "stubs", "Assets", "Resources");
        }

        internal static bool Listed(string kind, string name)
        {
            HashSet<string> set;
            if (!lists.TryGetValue(kind, out set))
            {
                string f = Path.Combine(Engine.Root, "stubs", "Assets", "Art", kind + ".list");
                set = new HashSet<string>(File.Exists(f) ? File.ReadAllLines(f).Select(l => l.Trim()).Where(l => l.Length > 0) : new string[0]);
                lists[kind] = set;
            }
            return set.Contains(name);
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>A missing asset gives null, as in Unity.</summary>
        public static Object Load(string path, Type type)
        {
            Object asset;
            if (cache.TryGetValue((path, type), out asset)) return asset;
            asset = Find(path, type);
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                cache[(path, type)] = asset;
            }
            return asset;
        }

        static Object Find(string path, Type type)
        {
            foreach (string folder in Folders())
            {
                string file = Path.Combine(folder, path);
                // Only a .txt file becomes a TextAsset here, whereas Unity also loads files such
                // as .json, .xml and .bytes as TextAssets.
                if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
                    return new TextAsset { text = File.ReadAllText(file + ".txt", Encoding.UTF8) };
                if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
                    return SceneFiles.Build(file + ".prefab", true).Single();
            }
            if (type.IsAssignableFrom(typeof(Material)) && Listed("materials", path)) return new Material(new Shader());
            if (type.IsAssignableFrom(typeof(AudioClip)) && Listed("audio", path)) return new AudioClip();
            // A listed image gives a blank 256 by 256 texture or sprite, not the image's own
            // pixels and size, which Unity would load.
            if (type.IsAssignableFrom(typeof(Texture2D)) && Listed("images", path)) return new Texture2D(256, 256);
            if (type == typeof(Sprite) && Listed("images", path))
                return Sprite.Create(new Texture2D(256, 256) { name = Path.GetFileName(path) }, new Rect(0, 0, 256, 256), Vector2.zero);
            return null;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>The renderer is not rebuilt: writes a blank PNG of the screen's size under persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string file = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            Texture2D blank = new Texture2D(Screen.width, Screen.height);
            File.WriteAllBytes(file, blank.EncodeToPNG());
        }
    }
}
