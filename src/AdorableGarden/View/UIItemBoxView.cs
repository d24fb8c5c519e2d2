using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIItemBoxView; UIItemBoxViewExt holds its logic.
    /// </summary>
    public class UIItemBoxView : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView, ItemBoxView itemBoxView)
        {
            this.game = game;
            this.gameView = gameView;
            UIItemBoxViewExt.OnInitialize(game, gameView, itemBoxView, this);
        }

        public void OnModelEventItemBoxUpdated(ModelEventItemBoxUpdatedData eventData) => UIItemBoxViewExt.OnModelEventItemBoxUpdated(game, gameView, this, eventData);

        public void OnButtonPress() => UIItemBoxViewExt.OnButtonPress(game, gameView, this);
    }
}
