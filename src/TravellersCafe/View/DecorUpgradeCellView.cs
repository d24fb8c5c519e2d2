using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class DecorUpgradeCellView : EnhancedScrollerCellView
    {
        public CoreGame Game { get; private set; }

        public void OnInitialize(CoreGame game, string decorSlotTemplateId)
        {
            Game = game;
            DecorUpgradeCellViewController.OnInitialize(game, this, decorSlotTemplateId);
        }
    }
}
