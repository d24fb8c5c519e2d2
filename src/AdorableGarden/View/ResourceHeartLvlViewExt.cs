/*
 * Draws the HUD heart level widget (next level number and progress toward it) from player stats
 * and heart currency, and redraws it after each heart level-up event. Clicking it opens the full
 * heart level overlay, loaded from Resources, without a level-up animation.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.Numeric;
using Miraren.View;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class ResourceHeartLvlViewExt
    {
        #region public
        public static void OnInitialize(BaseGame game, BaseGameView gameView, ResourceHeartLvlView resourceView)
        {
            InitializeProgress(game, gameView, resourceView);
        }

        public static void OnButtonClick(BaseGame game, BaseGameView gameView, ResourceHeartLvlView resourceView)
        {
            int heartLvl = game.playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0);
            int heartCount = (int)game.GetResourceCount(SpecType.HeartCurrency);
            SkyAssetPrefab prefab = new SkyAssetPrefab(AssetLoadType.Resources, "meta/heartlvl/prefabs", "HeartLvlView");
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            HeartLvlView heartLvlView = overlaySubView.Create<HeartLvlView>(prefab);
            // Passing -1 for the new level and count makes the overlay draw statically at the
            // current values.
            heartLvlView.Initialize(game, gameView, heartLvl, heartCount, -1, -1);
            overlaySubView.Open(heartLvlView);
        }
        
        public static void OnModelEventHeartLvlUp(BaseGame game, BaseGameView gameView, ResourceHeartLvlView resourceView
            , ModelEventHeartLvlUpData eventData)
        {
            OnInitialize(game, gameView, resourceView);
        }
        
        #endregion
        
        #region private
        
        private static void InitializeProgress(BaseGame game, BaseGameView gameView, ResourceHeartLvlView resourceView)
        {
            int heartLvl = game.playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0);
            int heartsToNextLvl = HeartLvlTemplate.GetHeartLvlTemplate().GetHeartsToNextLvl(heartLvl);
            int heartCount = (int)game.GetResourceCount(SpecType.HeartCurrency);
            // The label shows the next level (5 at level 4), and the bar's maximum is that level's
            // cost.
            resourceView.heartLvlText.SetText(StringUtil.ToString(heartLvl + 1));
            resourceView.progressBar.UpdateMaxValue((float)heartsToNextLvl);
            resourceView.progressBar.UpdateValue(heartCount);
        }
        #endregion
    }
}
