/*
 * Holds the barn's count display and the point items fly to, and forwards every change to
 * SanctuaryBarnItemReceiverController. Item sends and arrivals come in as old and new counts plus
 * a time stamp, while barn updates arrive as model events.
 */
using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The barn's count of items, changing as items fly in or out.
    /// </summary>
    public partial class SanctuaryBarnItemReceiver : MonoBehaviour
    {
        public UIAnchor anchorIcon;
        public UITextInt countText;
        public Action onItemReceived;
        public Action onItemSend;

        public long LastTimeStamp { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// Where items sent to the barn fly to.
        /// </summary>
        public Vector2 GetTargetPos()
        {
            // Returns this transform's world position with z dropped.
            return transform.position;
        }

        public void Initialize(CoreGame game, CoreGameView view)
        {
            Game = game;
            GameView = view;
            SanctuaryBarnItemReceiverController.OnInitialize(game, view, this);
        }

        /// <summary>
        /// These two pass the Game and GameView stored by Initialize, so Initialize must have run
        /// first.
        /// </summary>
        public void OnItemSend(int oldValue, int newValue, long timeStamp) => SanctuaryBarnItemReceiverController.OnItemSend(Game, GameView, this, oldValue, newValue, timeStamp);
        public void OnItemReceived(int oldValue, int newValue, long timeStamp) => SanctuaryBarnItemReceiverController.OnItemReceived(Game, GameView, this, oldValue, newValue, timeStamp);
        /// <summary>
        /// These overloads pass the caller's game and view instead, so for those two arguments they
        /// do not depend on the stored references.
        /// </summary>
        public void OnItemSend(CoreGame game, CoreGameView gameView, int oldValue, int newValue, long timeStamp) => SanctuaryBarnItemReceiverController.OnItemSend(game, gameView, this, oldValue, newValue, timeStamp);
        public void OnItemReceived(CoreGame game, CoreGameView gameView, int oldValue, int newValue, long timeStamp) => SanctuaryBarnItemReceiverController.OnItemReceived(game, gameView, this, oldValue, newValue, timeStamp);
        public void OnModelEventBarnItemUpdated(ModelEventBarnItemUpdatedData eventData) => SanctuaryBarnItemReceiverController.OnModelEventBarnItemUpdated(Game, GameView, this, eventData);
    }
}
