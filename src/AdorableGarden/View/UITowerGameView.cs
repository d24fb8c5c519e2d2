using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.UI;
using Miraren.View;
using System.Collections;
using System.Linq;
using UnityEngine;
using echo17.EnhancedUI.Helpers;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UITowerGameViewExt holds its logic.
    /// </summary>
    public class UITowerGameView : UIOverlay
    {
        GardenGame game;
        UITowerGameView gameView;

        public void Initialize(GardenGame game, UITowerGameView gameView, EventMediator mediator, Vector2Int towerSize)
        {
            this.game = game;
            this.gameView = gameView;
            UITowerGameViewExt.Initialize(game, gameView, gameView, mediator, towerSize);
        }

        public void OnModelLineRevealedEvent(ModelEventLineRevealedData eventData) => UITowerGameViewExt.OnModelLineRevealedEvent(game, gameView, gameView, eventData);
        public IEnumerator AddLoot(PetTowerGridItemData pickedItemData) => UITowerGameViewExt.AddLoot(game, gameView, gameView, pickedItemData);
        public void OnControllerRequestCloseEvent() => UITowerGameViewExt.OnControllerRequestCloseEvent(game, gameView, gameView);
        public void OnModelCurrentLineUpdatedEvent(EventsData.ModelEventCurrentLineUpdatedData data) => UITowerGameViewExt.OnModelCurrentLineUpdatedEvent(game, gameView, gameView, data);
    }
}
