using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The label over a grid item box: shown while the box holds items, and fitted to the items'
    /// bounds (UIItemBoxMultiViewExt).
    /// </summary>
    public class UIItemBoxMultiView : UIItemBoxView
    {
        public RectTransform rectTrans;

        protected override void OnInitialize() => UIItemBoxMultiViewExt.OnInitialize(game, gameView, (ItemBoxMultiView)ItemBoxView, this);

        public void RecalculateBounds() => UIItemBoxMultiViewExt.RecalculateBounds(game, gameView, (ItemBoxMultiView)ItemBoxView, this);
    }
}
