/*
 * Shows one tower item, either a loot chest or a pet grid item, optionally crossed out. Both
 * initialize paths store the game and view and pass the item and crossed flag to
 * UITowerItemViewExt. Follow hands the Ext class a transform to track.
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
    /// UITowerItemViewExt holds its logic.
    /// </summary>
    public partial class UITowerItemView : MonoBehaviour
    {
        public GameObject BombGroup;
        public UIChestInfoIcon ChestIcon;
        public FollowObject FollowObject;
        public GameObject LootGroup;
        public UIChestInfo LootInfo;
        public GameObject RedCrossGroup;

        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, LootChest loot, bool isCrossed)
        {
            this.game = game;
            this.gameView = gameView;
            UITowerItemViewExt.Initialize(game, gameView, this, loot, isCrossed);
        }

        /// <summary>
        /// Same as Initialize but for pet grid data. Whichever of the two runs last decides the
        /// stored game and view.
        /// </summary>
        public void InitializePetItem(BaseGame game, BaseGameView gameView, PetTowerGridItemData data, bool isCrossed)
        {
            this.game = game;
            this.gameView = gameView;
            UITowerItemViewExt.InitializePetItem(game, gameView, this, data, isCrossed);
        }

        /// <summary>
        /// Uses the stored game and view, so it should run after one of the initialize methods.
        /// </summary>
        public void Follow(Transform target) => UITowerItemViewExt.Follow(game, gameView, this, target);
    }
}
