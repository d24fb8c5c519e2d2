using Miraren.AdorableGarden.EventsData;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// An item box that shows one item at its anchor, with its vfx, whenever the box holds any
    /// item (ItemBoxSingleViewExt).
    /// </summary>
    public class ItemBoxSingleView : ItemBoxView
    {
        public UIAnchor anchorItem;
        public Transform vfx;

        public override void OnInitialize() => ItemBoxSingleViewExt.OnInitialize(game, gameView, this);

        public override void OnUnload() => ItemBoxSingleViewExt.OnUnload(game, gameView, this);

        public override void OnClicked() => ItemBoxSingleViewExt.OnClicked(game, gameView, this);

        public override void OnModelEventItemBoxUpdated(ModelEventItemBoxUpdatedData eventData) => ItemBoxSingleViewExt.OnModelEventItemBoxUpdated(game, gameView, this, eventData);
    }
}
