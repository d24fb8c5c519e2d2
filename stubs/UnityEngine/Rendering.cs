// Stand-in for the Unity engine (UnityEngine): cameras, textures, sprites, renderers and sorting layers; they keep their settings, draw nothing, and an orthographic camera maps screen and world points for real.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TransparencySortMode
    {
        Default,
        Perspective,
        Orthographic,
        CustomAxis
    }

    /// <summary>An orthographic camera looking along its +z; screen points are pixels of the screen or of its target texture.</summary>
    public sealed class Camera : Behaviour
    {
        float? m_aspect;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                return GameObject.s_all.Where(go => go.activeInHierarchy && go.tag == "MainCamera")
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }
        public TransparencySortMode transparencySortMode { get; set; }
        public Vector3 transparencySortAxis { get; set; } = Vector3.forward;

        float PixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        float PixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public float aspect
        {
            get { return m_aspect ?? PixelWidth / PixelHeight; }
            set { m_aspect = value; }
        }

        public void ResetAspect()
        {
            m_aspect = null;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize;
            Vector3 local = new Vector3((position.x / PixelWidth - 0.5f) * 2f * halfHeight * aspect, (position.y / PixelHeight - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (2f * orthographicSize * aspect) + 0.5f) * PixelWidth, (local.y / (2f * orthographicSize) + 0.5f) * PixelHeight, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * PixelWidth, position.y * PixelHeight, position.z));
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        /// <summary>RGBA bytes, row by row from the bottom row up, as Unity lays them out.</summary>
        internal byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>A blank texture, as a load of missing art makes it.</summary>
        Texture2D() : this(0, 0)
        {
        }

        /// <summary>Copies the source rect of the active render texture to (destX, destY); nothing is drawn into render textures, so the copied pixels are clear.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture src = RenderTexture.active;
            if (src == null)
            {
                return;
            }
            int w = Mathf.Min((int)source.width, width - destX, src.width - (int)source.x);
            int h = Mathf.Min((int)source.height, height - destY, src.height - (int)source.y);
            for (int y = 0; y < h; y++)
            {
                System.Array.Copy(src.pixels, (((int)source.y + y) * src.width + (int)source.x) * 4, pixels, ((destY + y) * width + destX) * 4, w * 4);
            }
        }
    }

    /// <summary>Image file encoding of textures.</summary>
    public static class ImageConversion
    {
        /// <summary>The texture as an RGBA PNG file.</summary>
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            var raw = new System.IO.MemoryStream();
            // PNG rows run top to bottom, each led by filter type 0.
            for (int y = tex.height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                raw.Write(tex.pixels, y * tex.width * 4, tex.width * 4);
            }
            var zipped = new System.IO.MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(zipped, System.IO.Compression.CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            WriteBigEndian(ihdr, 0, tex.width);
            WriteBigEndian(ihdr, 4, tex.height);
            ihdr[8] = 8;  // bit depth
            ihdr[9] = 6;  // RGBA
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", zipped.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBigEndian(byte[] buf, int at, int value)
        {
            buf[at] = (byte)(value >> 24);
            buf[at + 1] = (byte)(value >> 16);
            buf[at + 2] = (byte)(value >> 8);
            buf[at + 3] = (byte)value;
        }

        static void WriteChunk(System.IO.Stream png, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                head[4 + i] = (byte)type[i];
            }
            png.Write(head, 0, 8);
            png.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            crc ^= 0xFFFFFFFF;
            var tail = new byte[4];
            WriteBigEndian(tail, 0, (int)crc);
            png.Write(tail, 0, 4);
        }
    }

    public enum RenderTextureFormat
    {
        ARGB32
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        /// <summary>The render texture ReadPixels reads from.</summary>
        public static RenderTexture active { get; set; }

        /// <summary>RGBA bytes, bottom row first; nothing draws into them, so they stay clear.</summary>
        internal byte[] pixels { get { return m_pixels ?? (m_pixels = new byte[width * height * 4]); } }
        byte[] m_pixels;
    }

    /// <summary>A rectangle of a texture; rect and pivot are in pixels, and nothing is trimmed or packed, so textureRect is rect.</summary>
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>The local box of the sprite around its pivot, in world units.</summary>
        public Bounds bounds
        {
            get { return new Bounds((rect.size * 0.5f - pivot) / pixelsPerUnit, rect.size / pixelsPerUnit); }
        }

        /// <summary>pivot is normalized (0..1) over rect, as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(sortingLayerID); }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }

        /// <summary>World-space box of what it draws; a plain renderer draws a point at its position.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal static Bounds Enclose(Vector3[] points)
        {
            Vector3 lo = points.Aggregate(Vector3.Min), hi = points.Aggregate(Vector3.Max);
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }

        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return base.bounds;
                }
                Bounds local = sprite.bounds;
                float sign = flipX ? -1f : 1f;
                Vector3 lo = local.min, hi = local.max;
                return Enclose(new[] { new Vector3(lo.x, lo.y), new Vector3(hi.x, lo.y), new Vector3(lo.x, hi.y), new Vector3(hi.x, hi.y) }
                    .Select(p => transform.TransformPoint(new Vector3(p.x * sign, p.y, 0f))).ToArray());
            }
        }
    }

    public sealed class SpriteMask : Renderer
    {
        public int frontSortingOrder { get; set; }
        public int backSortingOrder { get; set; }
    }

    /// <summary>Sorting layers by name; a name not seen before gets the next id, as if the project's settings listed it ("Default" is 0).</summary>
    public struct SortingLayer
    {
        static readonly List<string> s_names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            int id = s_names.IndexOf(name);
            if (id < 0)
            {
                id = s_names.Count;
                s_names.Add(name);
            }
            return id;
        }

        internal static string IDToName(int id)
        {
            return id >= 0 && id < s_names.Count ? s_names[id] : "Default";
        }
    }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public bool sortAtRoot { get; set; }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(sortingLayerID); }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }
    }

    public static class GraphicsSettings
    {
        public static Vector3 transparencySortAxis { get; set; } = Vector3.forward;
    }
}
