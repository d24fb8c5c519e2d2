/*
 * Gives a HUD button for the decor series a countdown text, an alert anchor and an alert animator,
 * and passes each call to DecorSeriesHudButtonExt along with the stored game and view.
 * OnInitialize must run first, because every other method forwards the fields it sets. The button
 * does not subscribe to the series events itself; whatever calls OnModelEventDecorSeriesChanged
 * and OnModelEventDecorSeriesPurchased drives its updates.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// DecorSeriesHudButton; DecorSeriesHudButtonExt holds its logic.
    /// </summary>
    public partial class DecorSeriesHudButton : MonoBehaviour
    {
        public Animator alertAnim;
        public UIAnchor anchorAlert;
        public TMP_Text timerText;
        /// <summary>
        /// Kept only so the parameterless wrappers below can hand the pair to the Ext methods;
        /// until OnInitialize runs, both are null.
        /// </summary>
        GardenGame game;
        GardenGameView gameView;
        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // The fields are set before the Ext call, so any wrapper the Ext code calls back into
            // already sees this game and view.
            DecorSeriesHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => DecorSeriesHudButtonExt.OnUpdateFourFPS(game, gameView, this);
        public void OnButtonClick() => DecorSeriesHudButtonExt.OnButtonClick(game, gameView, this);
        public void OnModelEventDecorSeriesChanged(ModelEventDecorSeriesChangedData eventData) => DecorSeriesHudButtonExt.OnModelEventDecorSeriesChanged(game, gameView, this, eventData);
        public void OnModelEventDecorSeriesPurchased(ModelEventDecorSeriesPurchasedData eventData) => DecorSeriesHudButtonExt.OnModelEventDecorSeriesPurchased(game, gameView, this, eventData);
    }
}
