using System.Collections;
using DG.Tweening;
using I2.Loc;
using LootData;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using Miraren.UI;
using Miraren.Util;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class StaffInfoView : MonoBehaviour
    {
        public DecorInfo actionCost;
        public GameObject actionPanel;
        public TMP_Text actionText;
        public UIAnchor anchorAlertSkin;
        public GameObject buffsAndReqsPanel;
        public bool isOpen;
        public UIObjectPool levelUpVfxPool;
        public Transform locBreadReceive;
        public UIObjectPool reqTextPool;
        public Animator staffAnim;
        public UnitInfo staffInfo;
        public UITabWidget tabWidget;
        public UIWidget widget;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void OnInitialize(CoreGame game, CoreGameView gameView, string staffId)
        {
            Game = game;
            GameView = gameView;
            StaffInfoViewController.OnInitialize(game, gameView, this, staffId);
        }

        public void OnModelEventStaffGainedXp(string staffId, ModelEventStaffGainedXPData eventData) => StaffInfoViewController.OnModelEventStaffGainedXp(Game, GameView, this, staffId, eventData);
        public void OnModelEventSkinShardUpdated(string staffId, ModelEventSkinShardUpdatedData eventData) => StaffInfoViewController.OnModelEventSkinShardUpdated(Game, this, staffId, eventData);
        public void OnModelEventSkinUnlocked(string staffId, ModelEventSkinUnlockedData eventData) => StaffInfoViewController.OnModelEventSkinUnlocked(Game, this, staffId, eventData);
        public void OnModelEventSkinUpgraded(string staffId, ModelEventSkinUpgradedData eventData) => StaffInfoViewController.OnModelEventSkinUpgraded(Game, this, staffId, eventData);
        public void OnModelEventSkinEquipped(string staffId, ModelEventSkinEquippedData eventData) => StaffInfoViewController.OnModelEventSkinEquipped(Game, this, staffId, eventData);
        public void OnBreadSelected(string staffId, int breadIndex, Bread bread, Vector2 breadWorldPos) => StaffInfoViewController.OnBreadSelected(Game, this, staffId, breadIndex, bread, breadWorldPos);
    }
}
