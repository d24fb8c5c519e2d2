using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// ItemBoxSingleView; ItemBoxSingleViewExt holds its logic.
    /// </summary>
    public class ItemBoxSingleView : ItemBoxView
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ItemBoxSingleViewExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload() => ItemBoxSingleViewExt.OnUnload(game, gameView, this);

        public void OnClicked() => ItemBoxSingleViewExt.OnClicked(game, gameView, this);

        public void OnModelEventItemBoxUpdated(ModelEventItemBoxUpdatedData eventData) => ItemBoxSingleViewExt.OnModelEventItemBoxUpdated(game, gameView, this, eventData);
    }
}
