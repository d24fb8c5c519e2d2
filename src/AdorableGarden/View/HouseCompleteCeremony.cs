/*
 * An overlay for a finished house: HouseCompleteCeremonyExt fills its animator, house render,
 * message text, reward pool and unit info from the house, message and reward chests given to
 * Initialize. Initialize stores the game and view first, and the claim click passes them on, so it
 * must run before any click.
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
    /// HouseCompleteCeremony; HouseCompleteCeremonyExt holds its logic.
    /// </summary>
    public partial class HouseCompleteCeremony : UIOverlay
    {
        public Animator dialogAnim;
        public UIHouseRender houseRender;
        public TMP_Text msgText;
        public UIObjectPool rewardPool;
        public UIUnitInfo unitInfo;
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, Model.House house, string msg, List<LootChest> rewards)
        {
            this.game = game;
            this.gameView = gameView;
            HouseCompleteCeremonyExt.Initialize(game, gameView, this, house, msg, rewards);
        }

        public void OnClaimButtonClick() => HouseCompleteCeremonyExt.OnClaimButtonClick(game, gameView, this);
        /// <summary>
        /// Passes only the overlay, so a reward view can be looked up without the stored game or
        /// view.
        /// </summary>
        public UIChestInfo GetRewardView(int index) => HouseCompleteCeremonyExt.GetRewardView(this, index);
    }
}
