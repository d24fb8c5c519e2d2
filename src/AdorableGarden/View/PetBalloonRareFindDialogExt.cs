/*
 * Fills a rare-find dialog for a pet balloon. It stores the three callbacks from the caller, shows
 * the found amount and the multiplier each paid option gives, prices the gem button and, when
 * allowed, the ad button with loot chests, and adds a resource list. The click handlers only
 * forward to the stored callbacks, so all reward logic stays with whoever called Initialize.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using I2.Loc;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class PetBalloonRareFindDialogExt
    {
        public static void Initialize(GardenGame game, GardenGameView view, PetBalloonRareFindDialog dialog,
            IdleNum lootAmount,
            Action skipBtnCallback,
            int gemsPrice, int gemsMultiplier, Action gemsBtnCallback,
            bool isAdBtnAvaliable, int adsMultiplier, Action adsBtnCallback)
        {
            // Callbacks are stored first so the click handlers below can invoke them; a null
            // callback makes its click do nothing.
            dialog.GemsBtnCallback = gemsBtnCallback;
            dialog.AdsBtnCallback = adsBtnCallback;
            dialog.CloseBtnCallback = skipBtnCallback;

            dialog.CurrentAmountLabel.text = new StringParamLoc(I2.Loc.ScriptLocalization.Common.AddCount, lootAmount.ToString());

            dialog.GemsBtnLabel.text = new StringParamLoc(I2.Loc.ScriptLocalization.Common.CollectMultiplier, gemsMultiplier);
            // When ads are off the ad button is hidden, and its chest and label are set up only
            // when it will be visible.
            dialog.AdsButton.gameObject.SetActive(isAdBtnAvaliable);
            if (isAdBtnAvaliable)
            {
                var adLoot = LootChest.ChestWatchAd(1);
                dialog.AdsButton.Initialize(game, view, adLoot);
                dialog.AdsBtnLabel.text = new StringParamLoc(I2.Loc.ScriptLocalization.Common.CollectMultiplier, adsMultiplier);
            }

            var gemsLoot = LootChest.ChestGems(gemsPrice);
            dialog.GemsButton.Initialize(game, view, gemsLoot);

            var resView = dialog.AnchorResourceList.AddOrGetChild<ResourceViewList>();
            resView.Initialize(game, view);

        }

        public static void OnGemsBtnClick(GardenGame game, GardenGameView view, PetBalloonRareFindDialog dialog)
        {
            dialog.GemsBtnCallback?.Invoke();
        }

        public static void OnAdsBtnClick(GardenGame game, GardenGameView view, PetBalloonRareFindDialog dialog)
        {
            dialog.AdsBtnCallback?.Invoke();
        }

        public static void OnCloseBtnClick(GardenGame game, GardenGameView view, PetBalloonRareFindDialog dialog)
        {
            dialog.CloseBtnCallback?.Invoke();
        }

        public static void OnUnload(GardenGame game, GardenGameView view, PetBalloonRareFindDialog dialog)
        {
        }
    }
}
