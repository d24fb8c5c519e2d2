/*
 * Gives the garden a HUD button tied to festival units, with only an icon anchor. Units entering
 * and leaving, the four-per-second update and clicks go to FestivalUnitHudButtonExt with the game
 * and view that OnInitialize stored.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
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
    /// FestivalUnitHudButtonExt holds its logic.
    /// </summary>
    public class FestivalUnitHudButton : MonoBehaviour
    {
        /// <summary>
        /// This is where the Ext code places the icon.
        /// </summary>
        public UIAnchor anchorIcon;

        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            FestivalUnitHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => FestivalUnitHudButtonExt.OnUpdateFourFPS(game, gameView, this);
        public void OnButtonClick() => FestivalUnitHudButtonExt.OnButtonClick(game, gameView, this);
        /// <summary>
        /// Entries and exits are the only model events forwarded here, so changes in which units
        /// are present reach the button only through them.
        /// </summary>
        public void OnModelEventUnitEntered(ModelEventUnitEnteredData eventData) => FestivalUnitHudButtonExt.OnModelEventUnitEntered(game, gameView, this, eventData);
        public void OnModelEventUnitExited(ModelEventUnitExitedData eventData) => FestivalUnitHudButtonExt.OnModelEventUnitExited(game, gameView, this, eventData);
    }
}
