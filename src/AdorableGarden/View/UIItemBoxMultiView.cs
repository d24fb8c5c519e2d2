using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIItemBoxMultiView; UIItemBoxMultiViewExt holds its logic.
    /// </summary>
    public class UIItemBoxMultiView : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView, ItemBoxMultiView itemBoxView)
        {
            this.game = game;
            this.gameView = gameView;
            UIItemBoxMultiViewExt.OnInitialize(game, gameView, itemBoxView, this);
        }

        public void RecalculateBounds(ItemBoxMultiView itemBoxView) => UIItemBoxMultiViewExt.RecalculateBounds(game, gameView, itemBoxView, this);
    }
}
