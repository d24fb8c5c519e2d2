using Miraren.UI;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The offer's own background, from its generator, sized into the layout at layoutScale
    /// (StoreItemInfoBackgroundExt).
    /// </summary>
    public class StoreItemInfoBackground : StoreItemInfo
    {
        public UIAnchor anchor;
        public LayoutElement layoutElement;
        public float layoutScale;

        protected override void OnInitialize() => StoreItemInfoBackgroundExt.OnInitialize(game, gameView, this);
    }
}
