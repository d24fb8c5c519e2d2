using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A staff's info overlay: the staff, its buffs and skins tabs, feeding breads and hiring.
    /// </summary>
    public partial class StaffInfoView : UIOverlay
    {
        public UIChest actionCost;
        public GameObject actionPanel;
        public TMP_Text actionText;
        public UIAnchor anchorAlertSkin;
        public GameObject buffsAndReqsPanel;
        public UIObjectPool levelUpVfxPool;
        public Transform locBreadReceive;
        public UIObjectPool reqTextPool;
        public Animator staffAnim;
        public UnitInfo staffInfo;
        public UITabWidget tabWidget;
        public UIWidget widget;
        public BreadScroller breadScroller;
        public StaffBuffsView buffsView;
        public SkinManageScroller skinScroller;
        public SkyAssetPrefab skinInfoViewPrefab;

        public Action<ViewEventStaffFeedBreadData> ViewEventStaffFeedBread;

        /// <summary>
        /// The tabs, in the tab widget's order.
        /// </summary>
        public enum TabType
        {
            Buffs,
            Skin
        }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public string StaffId { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string staffId)
        {
            Game = game;
            GameView = gameView;
            StaffId = staffId;
            ViewEventStaffFeedBread = eventData => gameView.OnViewEvent(eventData);
            StaffInfoViewController.OnInitialize(game, gameView, this, staffId);
        }

        public void OnModelEventStaffGainedXp(string staffId, ModelEventStaffGainedXPData eventData) => StaffInfoViewController.OnModelEventStaffGainedXp(Game, GameView, this, staffId, eventData);
        public void OnModelEventSkinShardUpdated(string staffId, ModelEventSkinShardUpdatedData eventData) => StaffInfoViewController.OnModelEventSkinShardUpdated(Game, this, staffId, eventData);
        public void OnModelEventSkinUnlocked(string staffId, ModelEventSkinUnlockedData eventData) => StaffInfoViewController.OnModelEventSkinUnlocked(Game, this, staffId, eventData);
        public void OnModelEventSkinUpgraded(string staffId, ModelEventSkinUpgradedData eventData) => StaffInfoViewController.OnModelEventSkinUpgraded(Game, this, staffId, eventData);
        public void OnModelEventSkinEquipped(string staffId, ModelEventSkinEquippedData eventData) => StaffInfoViewController.OnModelEventSkinEquipped(Game, this, staffId, eventData);
        /// <summary>
        /// Shows a tab's page; the skin list shown again after the buffs is built anew, as its lines unloaded when its
        /// page was hidden.
        /// </summary>
        public void SetTab(TabType tabType)
        {
            bool isSkinShownAgain = tabType == TabType.Skin && tabWidget.currentIndex == (int)TabType.Buffs;
            tabWidget.SetTabDisplay((int)tabType, true);
            if (isSkinShownAgain)
            {
                skinScroller.Initialize(Game, GameView, StaffId);
            }
        }

        /// <summary>
        /// A skin tapped in the skin list: shows it.
        /// </summary>
        public void OnSkinSelected(string skinId)
        {
            SkinInfoView skinInfoView = UIOverlayController.instance.CreateOverlay<SkinInfoView>(skinInfoViewPrefab);
            skinInfoView.Initialize(Game, GameView, skinId);
            skinInfoView.Open();
        }

        /// <summary>
        /// The For Hire panel tapped: asks to hire the staff when it can be hired and its cost is had.
        /// </summary>
        public void OnActionPanelClick()
        {
            if (Game.IsCanUnlockStaff(StaffId, true))
            {
                GameView.OnViewEvent(new ViewEventUnlockStaffClickedData { staffId = StaffId });
            }
        }

        public void OnBreadSelected(int breadIndex, Bread bread, Vector2 breadWorldPos) => OnBreadSelected(StaffId, breadIndex, bread, breadWorldPos);

        public void OnBreadSelected(string staffId, int breadIndex, Bread bread, Vector2 breadWorldPos) => StaffInfoViewController.OnBreadSelected(Game, this, staffId, breadIndex, bread, breadWorldPos);
    }
}
