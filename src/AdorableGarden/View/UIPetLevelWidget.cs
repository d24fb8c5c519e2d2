/*
 * One level marker in a pet's evolution track. It shows evolution and level text and a reward
 * chest, and UIPetLevelWidgetExt does the setup and the reward-complete refresh.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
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
    /// UIPetLevelWidgetExt holds its logic.
    /// </summary>
    public class UIPetLevelWidget : MonoBehaviour
    {
        public int Level { get; set; }
        public TMP_Text evolutionText;
        public TMP_Text levelText;
        public GameObject rewardComplete;
        public UIChestInfo rewardInfo;

        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// evoLvl and lvl go only to the Ext setup. This method itself stores neither value, and it
        /// does not set Level.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView, int evoLvl, int lvl)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetLevelWidgetExt.Initialize(game, gameView, this, evoLvl, lvl);
        }

        /// <summary>
        /// Only unloads the chest info, and does nothing when rewardInfo is unassigned.
        /// </summary>
        public void Unload() => rewardInfo?.Unload();

        public void RefreshRewardCompleteState() => UIPetLevelWidgetExt.RefreshRewardCompleteState(game, gameView, this);
    }
}
