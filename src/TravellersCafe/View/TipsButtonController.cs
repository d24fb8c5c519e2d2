/*
 * Shows the current tips in the tips button and turns on its full indicator once the tips reach
 * the given maximum.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public static class TipsButtonController
    {
        public static void OnInitialize(
            CoreGame game, CoreGameView gameView, TipsButton tipsButton,
            LootData.Chest tips, SkyNum maxTips)
        {
            tipsButton.uiTips.Initialize(game, gameView, tips);
            // The full panel shows when tips are equal to or above the maximum, for example 500 of
            // 500.
            tipsButton.fullPanel.SetActive(tips.dropCount >= maxTips);
        }
    }
}
