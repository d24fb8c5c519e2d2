/*
 * Gives one festival a HUD button with an icon, a new-badge anchor, an alert and a countdown.
 * Initialize records the festival id, then runs FestivalHudButtonExt setup with it. Resource,
 * festival and store events, the four-per-second update, alert refreshes and clicks all go to the
 * Ext code. The Ext code reads the id from FestivalId, and it refreshes the alerts through
 * UpdateAlerts, which it can also reach from any of its event handlers.
 */
using DG.Tweening;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// FestivalHudButtonExt holds its logic.
    /// </summary>
    public partial class FestivalHudButton : MonoBehaviour
    {
        public Button button;
        /// <summary>
        /// Set from the id Initialize is given, before the Ext setup, so the Ext code can read it
        /// from the button.
        /// </summary>
        public string FestivalId { get; set; }
        public Animator alertAnim;
        public UIAnchor anchorAlert;
        public UIAnchor anchorIcon;
        public UIAnchor anchorNew;
        public TMP_Text timerText;

        /// <summary>
        /// These are base types, so this button works with any game the BaseGame hierarchy covers,
        /// not only the garden.
        /// </summary>
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string festivalId)
        {
            this.game = game;
            this.gameView = gameView;
            FestivalId = festivalId;
            FestivalHudButtonExt.Initialize(game, gameView, this, festivalId);
        }

        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => FestivalHudButtonExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        public void OnModelEventFestivalChanged(ModelEventFestivalChangedData eventData) => FestivalHudButtonExt.OnModelEventFestivalChanged(game, gameView, this, eventData);
        /// <summary>
        /// Store purchases and store updates come separately, so the alerts can react both to a
        /// purchase and to a change in the offers.
        /// </summary>
        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => FestivalHudButtonExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
        public void OnUpdateFourFPS() => FestivalHudButtonExt.OnUpdateFourFPS(game, gameView, this);
        public void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => FestivalHudButtonExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);
        /// <summary>
        /// This is public, so owners such as FestivalHudButtons can force an alert refresh from
        /// outside an event.
        /// </summary>
        public void UpdateAlerts() => FestivalHudButtonExt.UpdateAlerts(game, gameView, this);
        public void OnButtonClick() => FestivalHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
