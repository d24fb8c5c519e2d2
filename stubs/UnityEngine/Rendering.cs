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
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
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
