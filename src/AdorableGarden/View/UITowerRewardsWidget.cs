/*
 * Collects the loot gained in a tower run. It holds the loot list and one item view per spec type,
 * and passes loot adding (from a world position) and the exit button to UITowerRewardsWidgetExt,
 * together with the stored game and view.
 */
using DG.Tweening;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UITowerRewardsWidgetExt holds its logic.
    /// </summary>
    public partial class UITowerRewardsWidget : MonoBehaviour
    {
        public GameObject ClaimButton;
        public GameObject GiveUpButton;
        public UIObjectPool LootItemsPool;
        /// <summary>
        /// Both collections are get-only, so they are never replaced, only changed in place.
        /// </summary>
        public List<LootChest> LootList { get; } = new List<LootChest>();
        /// <summary>
        /// Keyed by SpecType, so there is at most one item view per type.
        /// </summary>
        public Dictionary<SpecType, UITowerItemView> LootViews { get; } = new Dictionary<SpecType, UITowerItemView>();
        public EventMediator Mediator { get; private set; }
        public UITowerGameView TowerView { get; private set; }

        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, UITowerGameView towerView, EventMediator mediator)
        {
            this.game = game;
            this.gameView = gameView;
            TowerView = towerView;
            Mediator = mediator;
            // TowerView and Mediator are set first, so the Ext setup can read them from this
            // widget.
            UITowerRewardsWidgetExt.Initialize(game, gameView, this);
        }

        public void AddLoot(LootChest loot, Vector3 sourcePosition) => UITowerRewardsWidgetExt.AddLoot(game, gameView, this, loot, sourcePosition);
        public void OnExitButtonClick() => UITowerRewardsWidgetExt.OnExitButtonClick(game, gameView, this);
    }
}
