/*
 * Holds the tower exit dialog's fields and hands its work to UITowerExitDialogExt. Initialize
 * stores the game and view as their garden types, then forwards them with the tower data and
 * potential loot. The unload and both button handlers forward that stored pair. Awake registers
 * the dialog with BlankPrefabParts and wires the exit and continue buttons, so Initialize must run
 * before any click for the handlers to receive a game and view.
 */
using DG.Tweening;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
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
    /// UITowerExitDialogExt holds its logic.
    /// </summary>
    public class UITowerExitDialog : UIOverlay
    {
        public UIAnchor AnchorResourceList;
        public GameObject DiscoveredRewardsGroup;
        public UIObjectPool DiscoveredRewardsPool;
        public Action<bool> OnClaimConfirmationResult;
        public UIObjectPool PossibleRewardsPool;
        public GameObject PotentialRewardsGroup;
        public UITowerItemView ZeroRewardView;
        public GameObject ZeroRewardsGroup;

        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// A blank prefab has no parts: the reward groups and pools, the zero-reward view and the resource
        /// list anchor are blank children, and the exit and continue buttons run their clicks.
        /// </summary>
        void Awake()
        {
            Miraren.TravellersCafe.View.BlankPrefabParts.Add(this);
            GardenView.Part<Button>(transform, "ExitButton").onClick.AddListener(OnExitButtonClick);
            GardenView.Part<Button>(transform, "ContinueButton").onClick.AddListener(OnContinueButtonClick);
        }

        public void Initialize(BaseGame game, BaseGameView gameView, PetTowerData gridData, List<LootChest> potentialLoot)
        {
            // The as casts give null for a game or view of another type, and that null is what
            // every later forward passes on.
            this.game = game as GardenGame;
            this.gameView = gameView as GardenGameView;
            UITowerExitDialogExt.Initialize(this.game, this.gameView, this, gridData, potentialLoot);
        }

        public void OnUnload() => UITowerExitDialogExt.OnUnload(game, gameView, this);
        public void OnExitButtonClick() => UITowerExitDialogExt.OnExitButtonClick(game, gameView, this);
        public void OnContinueButtonClick() => UITowerExitDialogExt.OnContinueButtonClick(game, gameView, this);
    }
}
