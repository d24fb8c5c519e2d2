/*
 * Shows one decor set. Initialize stores the game and view and hands the set id and the
 * showUnlockedIocn flag to DecorSetViewController. OnUnload passes only this view to the
 * controller's OnUnload. DecorSetItems is a settable list held on the view.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A decor set: its decors at their places, the ones built shown, and the set's progress.
    /// </summary>
    public partial class DecorSetView : MonoBehaviour
    {
        public PlacementPoint[] placementPoints;
        public TMP_Text setNameText;
        public UIProgressBar setProgressBar;

        public List<DecorSetItemView> DecorSetItems { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string decorSetId, bool showUnlockedIocn)
        {
            Game = game;
            GameView = gameView;
            DecorSetViewController.OnInitialize(game, gameView, this, decorSetId, showUnlockedIocn);
        }

        public void OnUnload() => DecorSetViewController.OnUnload(this);
    }
}
