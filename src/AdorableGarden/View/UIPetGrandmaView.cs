using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIPetGrandmaViewExt holds its logic.
    /// </summary>
    public class UIPetGrandmaView : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetGrandmaViewExt.Initialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => UIPetGrandmaViewExt.OnUpdateFourFPS(game, gameView, this);
        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => UIPetGrandmaViewExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
        public void OnModelEventPetEventBearDropCurrency(ModelEventPetEventBearDropCurrencyData eventData) => UIPetGrandmaViewExt.OnModelEventPetEventBearDropCurrency(game, gameView, this, eventData);
    }
}
