/*
 * Shows a floor's level badge: Initialize keeps the garden game, game view and floor view and
 * passes them to UIFloorLevelButtonExt. Clicks and level changes pass only this widget to the Ext,
 * while UpdateAlert also passes the stored game and view.
 */
using System;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A floor's level badge; a tap runs onClick, and its alert shows when the next level is affordable.
    /// </summary>
    public partial class UIFloorLevelButton : MonoBehaviour
    {
        public UIButton button;
        public TMP_Text levelText;
        public UIAnchor anchorAlert;
        public FloorView FloorView;
        public Action onClick;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, FloorView floorView)
        {
            this.game = game;
            this.gameView = gameView;
            FloorView = floorView;
            UIFloorLevelButtonExt.Initialize(game, gameView, floorView, this);
        }

        public void OnButtonClick() => UIFloorLevelButtonExt.OnButtonClick(this);
        /// <summary>
        /// Passes the level value on unchanged; the Ext decides how it is shown.
        /// </summary>
        public void SetLevel(int levelRaw) => UIFloorLevelButtonExt.SetLevel(this, levelRaw);
        public void UpdateAlert() => UIFloorLevelButtonExt.UpdateAlert(game, gameView, this);
    }
}
