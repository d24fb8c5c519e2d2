using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button of the store: hidden until the store unlocks, with an alert while a
    /// cash-priced offer can still be bought (StoreHudButtonExt).
    /// </summary>
    public partial class StoreHudButton : MonoBehaviour
    {
        public UIButton button;
        public UIAnchor anchorAlert;

        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnButtonClick() => StoreHudButtonExt.OnButtonClick(game, gameView, this);

        public void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => StoreHudButtonExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);

        public void UpdateAlert() => StoreHudButtonExt.UpdateAlert(game, gameView, this);
    }
}
