/*
 * Fills the ceremony view shown when a house is finished. It renders the house, shows the first
 * unit of the house's template or unloads the unit panel, sets the dialog message, rebuilds the
 * reward list from a pool, and logs an analytics event that describes at most two rewards.
 * Claiming only asks the ceremony to close. GetRewardView reads back an active reward entry by
 * pool index, so it returns entries only after Initialize has filled the pool.
 */
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using Miraren.UI;
using Miraren.Util;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Miraren.AdorableGarden.View
{
    public static class HouseCompleteCeremonyExt
    {

        // ================================================================
        // Composition
        public static void Initialize(
            Model.HouseGame game, HouseGameView gameView,
            HouseCompleteCeremony ceremony,
            Model.House house, string msg, List<LootChest> rewards)
        {
            ceremony.houseRender.Render(game, gameView, house.houseTemplateId, true, house);

            HouseTemplate houseTemplate = HouseTemplate.GetById(house.houseTemplateId);
            // A template with no unit ids unloads the unit panel, so a unit from an earlier
            // showing does not stay visible.
            if (houseTemplate.unitIds != null && houseTemplate.unitIds.Length > 0)
            {
                ceremony.unitInfo.Initialize(game, gameView, houseTemplate.unitIds[0]);
            }
            else
            {
                ceremony.unitInfo.Unload();
            }

            ceremony.dialogAnim.SetFloat("IsOnLeft", 1f);
            ceremony.msgText.SetText(msg);

            // Releasing every pooled entry first lets a repeated Initialize reuse entries instead
            // of adding to the ones already shown.
            ceremony.rewardPool.ReleaseAll();
            foreach (LootChest chest in rewards)
            {
                // Entries are requested in reward-list order, one per chest.
                UIChestInfo chestInfo = ceremony.rewardPool.Get<UIChestInfo>();
                chestInfo.Initialize(game, gameView, chest);
            }

            // Only the first two rewards reach analytics. With 3 rewards, main is rewards[0],
            // extra is rewards[1], the third is dropped and an error is logged. With 1 reward,
            // extra is null and its fields are sent as "" and 0.
            int rewardCount = rewards != null ? rewards.Count : 0;
            LootChest main = rewardCount >= 1 ? rewards[0] : null;
            LootChest extra = rewardCount >= 2 ? rewards[1] : null;
            if (rewardCount > 2)
            {
                SkyDebug.LogError(
                    $"[HouseCompleteCeremony] {rewardCount} rewards on house {house.houseTemplateId} — analytics ships only first two");
            }
            // Every key is sent even when a reward is absent, using "" or 0 as filler, and amounts
            // go out as double.
            SkyAnalyticsSubManager.LogCustomEvent("HouseRequestRewardShown", new KeyValuePair<string, object>[]
            {
                new KeyValuePair<string, object>("houseTemplateId", house.houseTemplateId ?? ""),
                new KeyValuePair<string, object>("mainSpec",        main != null ? main.specType.ToString() : ""),
                new KeyValuePair<string, object>("mainAmount",      main != null ? (double)main.dropCount : 0),
                new KeyValuePair<string, object>("mainDropType",    main != null ? (main.dropType ?? "") : ""),
                new KeyValuePair<string, object>("extraSpec",       extra != null ? extra.specType.ToString() : ""),
                new KeyValuePair<string, object>("extraAmount",     extra != null ? (double)extra.dropCount : 0),
                new KeyValuePair<string, object>("extraDropType",   extra != null ? (extra.dropType ?? "") : ""),
            });
        }

        // ================================================================
        // UI Events
        public static void OnClaimButtonClick(Model.HouseGame game, HouseGameView gameView, HouseCompleteCeremony ceremony)
        {
            ceremony.RequestClose();
        }

        // ================================================================
        // Sub-views
        public static UIChestInfo GetRewardView(HouseCompleteCeremony ceremony, int index)
        {
            // Any index outside the pool's in-use range returns null instead of reaching into the
            // pool.
            if (index < 0 || index >= ceremony.rewardPool.inUseCount)
            {
                return null;
            }

            return ceremony.rewardPool.GetActiveObject<UIChestInfo>(index);
        }
    }
}
