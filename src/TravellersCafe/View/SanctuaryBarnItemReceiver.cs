using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class SanctuaryBarnItemReceiver : MonoBehaviour
    {
        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void OnInitialize(CoreGame game, CoreGameView view)
        {
            Game = game;
            GameView = view;
            SanctuaryBarnItemReceiverController.OnInitialize(game, view, this);
        }

        public void OnItemSend(int oldValue, int newValue, long timeStamp) => SanctuaryBarnItemReceiverController.OnItemSend(Game, GameView, this, oldValue, newValue, timeStamp);
        public void OnItemReceived(int oldValue, int newValue, long timeStamp) => SanctuaryBarnItemReceiverController.OnItemReceived(Game, GameView, this, oldValue, newValue, timeStamp);
        public void OnModelEventBarnItemUpdated(ModelEventBarnItemUpdatedData eventData) => SanctuaryBarnItemReceiverController.OnModelEventBarnItemUpdated(Game, GameView, this, eventData);
    }
}
