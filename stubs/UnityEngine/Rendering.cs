// Stand-in for Unity's engine: a plain renderer (cameras fill their target with the background
// colour), textures and PNG files, materials, sprites, animators and sound.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;
        public RenderTexture targetTexture;

        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main => Host.objects.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.live);

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) * UnitsPerPixel, eye.y + (position.y - Screen.height / 2f) * UnitsPerPixel, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3((position.x - eye.x) / UnitsPerPixel + Screen.width / 2f, (position.y - eye.y) / UnitsPerPixel + Screen.height / 2f, position.z - eye.z);
        }

        /// <summary>
        /// Only fills the target texture with the background colour in this stub; Unity's Render
        /// draws the visible objects.
        /// </summary>
        public void Render()
        {
            if (targetTexture != null)
            {
                Array.Fill(targetTexture.pixels, backgroundColor);
            }
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        internal readonly Color[] pixels;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        /// <summary>
        /// The format and mip-chain arguments are ignored in this stub; pixels are always kept as
        /// Color values.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    pixels[(destY + y) * width + destX + x] = from.pixels[((int)source.y + y) * from.width + (int)source.x + x];
                }
            }
        }

        /// <summary>
        /// Empty in this stub, since EncodeToPNG reads the pixel array directly; in Unity it
        /// uploads pixel changes to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// An 8-bit RGB PNG, top row first.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        var c = pixels[y * width + x];
                        z.Write(new[] { Byte(c.r), Byte(c.g), Byte(c.b) });
                    }
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte Byte(float value) => (byte)Math.Round(Mathf.Clamp(value, 0, 1) * 255);

        static void Chunk(Stream png, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(body);
            BinaryPrimitives.WriteUInt32BigEndian(number, Crc32.HashToUInt32(body));
            png.Write(number);
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a shader in this stub, cached by name; Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out var shader))
            {
                shaders[name] = shader = new Shader { name = name };
            }
            return shader;
        }
    }

    public class Material : Object
    {
        public Shader shader;

        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader) => this.shader = shader;

        public void SetTexture(string name, Texture value) => textures[name] = value;

        public Texture GetTexture(string name) => textures.TryGetValue(name, out var texture) ? texture : null;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingLayerID;
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
        readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name) => triggers.Add(name);

        /// <summary>
        /// A trigger reads as true once set.
        /// </summary>
        public bool GetBool(string name) => triggers.Contains(name);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true for good in this stub, where Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Font : Object
    {
    }

    public class Canvas : Behaviour
    {
    }
}
