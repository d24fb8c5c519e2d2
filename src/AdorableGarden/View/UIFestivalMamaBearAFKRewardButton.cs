/*
 * Shows a reward button tied to one unit: Initialize keeps the base game and game view and passes
 * them, with the unit instance id, to UIFestivalMamaBearAFKRewardButtonExt. This class does not
 * keep the instance id. The graphics, colors, progress bar, resource info, button and full panel
 * are its scene references.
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
    /// UIFestivalMamaBearAFKRewardButton; UIFestivalMamaBearAFKRewardButtonExt holds its logic.
    /// </summary>
    public partial class UIFestivalMamaBearAFKRewardButton : MonoBehaviour
    {
        public Graphic[] colorChangeGraphics;
        public Color highValueColor;
        public Color lowValueColor;
        public UIProgressBar progressBar;
        public UIResourceInfo resourceInfo;
        public Button button;
        public GameObject fullPanel;
        BaseGame game;
        BaseGameView gameView;
        /// <summary>
        /// Can be called again to rebind; each call overwrites the stored game and view.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, long unitInstanceId)
        {
            this.game = game;
            this.gameView = gameView;
            UIFestivalMamaBearAFKRewardButtonExt.Initialize(game, gameView, this, unitInstanceId);
        }

    }
}
