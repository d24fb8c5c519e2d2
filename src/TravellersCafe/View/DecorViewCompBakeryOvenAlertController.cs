/*
 * Shows or removes an alert icon over a bakery oven decor, choosing between a bake icon and a
 * watch-ad icon. The 10 FPS tick counts frames on the component, and every tenth tick runs a check
 * of whether baking is affordable or ad bakes remain. The icon is created lazily through the base
 * class and is removed when neither holds.
 */
using Miraren.TravellersCafe.Template;
using UnityEngine;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using Miraren.Util;

namespace Miraren.TravellersCafe.View
{
    public class DecorViewCompBakeryOvenAlertController : DecorViewCompUIIconController
    {
        public SkyAssetPrefab alertPrefab = new SkyAssetPrefab(AssetLoadType.addressable, "bakery/bakebread/prefabs", "Alert_BakeryBakeOnOven");

        public override void OnUpdate10FPS(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            base.OnUpdate10FPS(game, gameView, decorView, comp);

            DecorViewCompBakeryOvenAlert bakeryOvenAlert = comp as DecorViewCompBakeryOvenAlert;

            // The counter lives on the component, so each decor keeps its own. Counts 0, 10, 20…
            // trigger the check about once a second, the first on the very first tick.
            if ((comp as DecorViewCompBakeryOvenAlert).updateFrameCount % 10 == 0)
            {
                OnUpdate1FPS(game, gameView, decorView, comp);
            }

            bakeryOvenAlert.updateFrameCount++;
        }

        void OnUpdate1FPS(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            DecorViewCompBakeryOvenAlert bakeryOvenAlert = (comp as DecorViewCompBakeryOvenAlert);

            bool adsAllowed = game.GetNumWatchAdsToBake() > 0;
            LootData.Chest watchAdReward = game.GetBakeCost();
            // Baking is offered only when the cost rounds to a positive count and the player holds
            // enough of it.
            bool allowBake = watchAdReward.dropCount.RoundToInt() > 0 && game.IsHaveEnough(watchAdReward);

            if (adsAllowed || allowBake)
            {
                // need to be able to bake or watch ads

                GameObject icon = bakeryOvenAlert.iconInstance;

                if (icon == null)
                {
                    icon = InstantiateIcon(game, gameView, bakeryOvenAlert, (SkyAssetPrefab)null);
                }

                BakeryOvenAlert ovenIcon = icon.GetComponent<BakeryOvenAlert>();

                // Baking takes priority over ads when both are possible.
                if (allowBake)
                {
                    ovenIcon.adsIcon.SetActive(false);
                    ovenIcon.bakeIcon.SetActive(true);
                }
                else
                {
                    ovenIcon.adsIcon.SetActive(true);

                    // The ad cost display is initialized again on every one-second check while the
                    // ads icon shows.
                    ovenIcon.uiAdsCost.Initialize(game, gameView, LootData.Chest.ChestWatchAd(Miraren.Ads.SkyAdsCategory.alert));

                    ovenIcon.bakeIcon.SetActive(false);
                }


            }
            else
            {
                if (bakeryOvenAlert.iconInstance != null)
                {
                    // The icon's component is unloaded before the base class removes the icon.
                    bakeryOvenAlert.iconInstance.GetComponent<BakeryOvenAlert>().Unload();
                }

                RemoveIcon(game, gameView, bakeryOvenAlert);
            }
        }
    }
}
