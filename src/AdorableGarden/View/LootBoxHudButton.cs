using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// LootBoxHudButton; LootBoxHudButtonExt holds its logic.
    /// </summary>
    public class LootBoxHudButton : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            LootBoxHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnButtonClick() => LootBoxHudButtonExt.OnButtonClick(game, gameView, this);

        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => LootBoxHudButtonExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
    }
}
