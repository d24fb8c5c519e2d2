using System;
using System.Collections.Generic;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// How a render is framed: the camera's size around the object and its offset from it.
    /// </summary>
    public class RenderToUISettings
    {
        public float orthoSize = 1f;
        public Vector2 offset = Vector2.zero;

        public RenderToUISettings()
        {
        }

        public RenderToUISettings(float orthoSize, Vector2 offset)
        {
            this.orthoSize = orthoSize;
            this.offset = offset;
        }
    }

    /// <summary>
    /// Renders objects off-screen for UI anchors to show. Each render is a source below this sub
    /// view (the object and its texture), known by an id from 1; an anchor's target shows its
    /// source's texture. A one-use render goes when its anchor shows another one.
    /// </summary>
    public class RenderToUISubView : MonoBehaviour
    {
        public const int TEXTURE_SIZE = 256;

        readonly Dictionary<uint, RenderToUISource> sources = new Dictionary<uint, RenderToUISource>();
        uint nextRenderId = 1;

        /// <summary>
        /// Renders what the factory makes into the anchor (on its RenderToUITargetAnchor child
        /// when it is a plain anchor), into renderTexture when one is given and on the layer when
        /// one (0 or above) is given; 0 when there is no anchor.
        /// </summary>
        public uint Render(UIAnchor anchor, Func<GameObject> factory, bool isOneUseRenderer = false, RenderTexture renderTexture = null, int layer = -1)
        {
            RenderToUITargetAnchor targetAnchor = anchor as RenderToUITargetAnchor;
            if (targetAnchor == null && anchor != null)
            {
                targetAnchor = anchor.AddOrGetChild<RenderToUITargetAnchor>();
            }
            if (targetAnchor == null)
            {
                return 0;
            }
            uint renderId = CreateSource(new RenderToUISettings(), factory, isOneUseRenderer, renderTexture, layer);
            RenderExisting(targetAnchor, renderId);
            return renderId;
        }

        /// <summary>
        /// A render no anchor shows yet (RenderExisting shows it); its id.
        /// </summary>
        public uint Render(RenderToUISettings settings, Func<GameObject> factory)
        {
            return CreateSource(settings, factory, false, null, -1);
        }

        /// <summary>
        /// Shows the render on the anchor's target, letting go of the one-use render it showed;
        /// false for an unknown id.
        /// </summary>
        public bool RenderExisting(RenderToUITargetAnchor anchor, uint renderId)
        {
            RenderToUISource source = GetRenderSource(renderId);
            if (source == null || anchor == null)
            {
                return false;
            }
            RenderToUITarget target = anchor.AddOrGetTarget();
            RenderToUISource shown = target.Source;
            if (shown != null && shown != source && shown.isOneUse)
            {
                Unload(shown.renderId);
            }
            target.Source = source;
            target.rawImage.texture = source.GetRenderTextureInUse();
            return true;
        }

        public RenderToUISource GetRenderSource(uint renderId)
        {
            sources.TryGetValue(renderId, out RenderToUISource source);
            return source;
        }

        /// <summary>
        /// Destroys the render and its object; false for an unknown id.
        /// </summary>
        public bool Unload(uint renderId)
        {
            if (!sources.TryGetValue(renderId, out RenderToUISource source))
            {
                return false;
            }
            sources.Remove(renderId);
            Destroy(source.gameObject);
            return true;
        }

        uint CreateSource(RenderToUISettings settings, Func<GameObject> factory, bool isOneUse, RenderTexture renderTexture, int layer)
        {
            uint renderId = nextRenderId++;
            GameObject holder = new GameObject("RenderToUISource" + renderId);
            holder.transform.SetParent(transform, false);
            RenderToUISource source = holder.AddComponent<RenderToUISource>();
            source.renderId = renderId;
            source.isOneUse = isOneUse;
            source.settings = settings;
            source.SetRenderTexture(renderTexture);
            GameObject rendered = factory?.Invoke();
            if (rendered != null)
            {
                rendered.transform.SetParent(holder.transform, false);
                if (layer >= 0)
                {
                    rendered.SetLayerInHierarchy(layer);
                }
            }
            source.SetRenderObj(rendered);
            sources.Add(renderId, source);
            return renderId;
        }
    }

    public partial class RenderToUISource
    {
        public uint renderId;
        public bool isOneUse;
        public RenderToUISettings settings;
        RenderTexture renderTexture;

        /// <summary>
        /// Draws into the given texture (a view's own render texture); null makes one on first use.
        /// </summary>
        public void SetRenderTexture(RenderTexture texture)
        {
            renderTexture = texture;
        }

        /// <summary>
        /// The texture this render draws into, made on first use; targets showing it share it.
        /// </summary>
        public RenderTexture GetRenderTextureInUse()
        {
            if (renderTexture == null)
            {
                renderTexture = new RenderTexture(RenderToUISubView.TEXTURE_SIZE, RenderToUISubView.TEXTURE_SIZE, 16);
            }
            return renderTexture;
        }
    }
}
