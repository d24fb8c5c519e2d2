using System;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One decor slot in the decor upgrade list: its decor, whether it can be upgraded, and a tap that picks it.
    /// </summary>
    public partial class DecorUpgradeCellView : EnhancedScrollerCellView
    {
        public UIAnchor anchorThumbnail;
        public UIButton button;
        public GameObject canUpgradePanel;
        public TMP_Text decorSlotNameText;
        public GameObject emptyPanel;
        public bool isRoomUnlocked;
        public Action<string> onDecorSlotSelected;
        public GameObject roomLockedPanel;

        public CoreGame Game { get; private set; }

        public void Initialize(CoreGame game, string decorSlotTemplateId)
        {
            Game = game;
            DecorSlotTemplateId = decorSlotTemplateId;
            DecorUpgradeCellViewController.OnInitialize(game, this, decorSlotTemplateId);
        }
    }
}
