using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The garden's parts of the meta view: the tutorial overlay, the story view, the
    /// render-to-UI sub view, the loot fly-up layer and the tooltip layer, made once under the meta view when the garden starts.
    /// </summary>
    public static class GardenMetaSubViews
    {
        public static void Create(MetaView metaView)
        {
            if (metaView == null)
            {
                return;
            }
            Add<TutorialSubView>(metaView);
            Add<StorySubView>(metaView);
            Add<RenderToUISubView>(metaView);
            Add<LootGainSubView>(metaView);
            Add<Miraren.UI.MetaUI.TooltipSubView>(metaView);
        }

        static void Add<T>(MetaView metaView) where T : Component
        {
            if (metaView.GetSubView<T>() == null)
            {
                new GameObject(typeof(T).Name, typeof(T)).transform.SetParent(metaView.transform, false);
            }
        }
    }
}
