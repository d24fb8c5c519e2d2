/*
 * A HUD button with tooltip, alert, lock and new anchors and a timer icon. OnInitialize stores the
 * garden game and view and hands setup to PetHudButtonExt. The periodic update, click, unload and
 * the pet event id, player stat, resource and guide-completed handlers all forward there with that
 * stored state. The class binds no events itself.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.View;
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
    /// PetHudButtonExt holds its logic.
    /// </summary>
    public class PetHudButton : MonoBehaviour
    {
        /// <summary>
        /// As a property it is not serialized by Unity, so it is set at runtime rather than in the
        /// inspector.
        /// </summary>
        public Miraren.UI.MetaUI.UITooltip Tooltip { get; set; }
        public RectTransform TooltipPosition;
        public UIAnchor anchorAlert;
        public UIAnchor anchorLock;
        public UIAnchor anchorNew;
        public Button button;
        public GameObject iconTimer;

        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            PetHudButtonExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// The class has no Unity Update of its own, so this runs only when other code calls it.
        /// </summary>
        public void OnUpdateFourFPS() => PetHudButtonExt.OnUpdateFourFPS(game, gameView, this);
        public void OnUnload() => PetHudButtonExt.OnUnload(game, gameView, this);
        public void OnButtonClick() => PetHudButtonExt.OnButtonClick(game, gameView, this);
        public void OnModelEventPetEventIdChanged(ModelEventPetEventIdChangedData eventData) => PetHudButtonExt.OnModelEventPetEventIdChanged(game, gameView, this, eventData);
        public void OnModelEventPlayerStatUpdated(ModelEventPlayerStatUpdatedData eventData) => PetHudButtonExt.OnModelEventPlayerStatUpdated(game, gameView, this, eventData);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => PetHudButtonExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        public void OnModelEventGuideCompleted(ModelEventGuideCompletedData eventData) => PetHudButtonExt.OnModelEventGuideCompleted(game, gameView, this, eventData);
    }
}
