/*
 * Fills the auto-promote offer panel. It picks the description text by whether promote energy is
 * configured, shows or hides the gem purchase button, and chooses the ad button's cost. It then
 * places the promoter's animation in the unit anchor. That animation is built by loading the
 * skin's prefab and copying its sprite-sheet component onto a sprite renderer child by reflection.
 * The loaded prefab is then unloaded, so only the copy stays in the view.
 */
using I2.Loc;
using Miraren.Ads;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class StaffPromoterAutoPromoteViewController
    {
        #region Methods

        public static void OnInitialize(CoreGame game, CoreGameView gameView, StaffPromoterAutoPromoteView view)
        {
            view.flavorText.SetText(ScriptLocalization.Staff.PromoterAutoFlavor);
            // A positive max promote energy switches to the energy description, which also carries
            // the bonus energy alongside the ad duration.
            if (ConfigUtil.GetMaxPromoteEnergy() > 0)
            {
                view.descText.SetText(new StringParamLoc(ScriptLocalization.Promote.CooldownDescEnergy, CoreGameSettings.GetSettings().watchAdAutoPromoteSec, game.GetAutoPromoteMaxBonusEnergy()));
            }
            else
            {
                view.descText.SetText(new StringParamLoc(ScriptLocalization.Staff.PromoterAutoDesc, CoreGameSettings.GetSettings().watchAdAutoPromoteSec));
            }
            if (ConfigUtil.IsShowIAPAutoPromote())
            {
                view.useGemsButton.gameObject.SetActive(true);
                view.gemsCost.Initialize(game, gameView, game.GetIAPAutoPromoteCost());
            }
            else
            {
                view.useGemsButton.gameObject.SetActive(false);
            }

            // With an ad cap set, the ad button hides once the remaining count reaches zero, and
            // otherwise costs an auto-promote ad. With no cap, the button shows with a
            // default-category ad.
            if (game.GetAdsAutoPromoteMaxCount() > 0)
            {
                if (game.GetAdsAutoPromoteCount() <= 0)
                {
                    view.watchAdsButton.gameObject.SetActive(false);
                }
                else
                {
                    view.watchAdsButton.gameObject.SetActive(true);
                    view.adsCost.Initialize(game, gameView, LootData.Chest.ChestWatchAd(SkyAdsCategory.AutoPromote));
                }
            }
            else
            {
                view.watchAdsButton.gameObject.SetActive(true);
                view.adsCost.Initialize(game, gameView, LootData.Chest.ChestWatchAd(SkyAdsCategory.Default));
            }

            SkinData skinData = SkinData.GetSkinDataById(game.staffManager.Get(CoreGameSettings.GetSettings().staffPromoterTemplateId).skinId);   // Promoter is always base skin
            skinData.customPrefabs.TryGetValue("UnitViewAutoPromote", out SkyAssetPrefab skyAssetPrefab);
            // The loaded prefab instance is read only as a source of field values for the copy
            // below.
            UISpriteSheetAnim original = skyAssetPrefab.GetPrefab<UISpriteSheetAnim>();

            SkyAssetSpriteRenderer destination = view.anchorUnit.AddOrGetChild<SkyAssetSpriteRenderer>();
            CopySpriteSheetAnim(original, destination);
            // Unloading comes after copying, because the copy takes its values from this loaded
            // instance.
            skyAssetPrefab.Unload(original.gameObject);
        }

        /// <summary>
        /// Adds a new component to the destination's game object and sets each public field on it
        /// from the original.
        /// </summary>
        static UISpriteSheetAnim CopySpriteSheetAnim(UISpriteSheetAnim original, SkyAssetSpriteRenderer destination)
        {
            // Get all fields in original
            FieldInfo[] fields = typeof(UISpriteSheetAnim).GetFields();

            // Add component to destination game object
            UISpriteSheetAnim clonedComponent = destination.gameObject.AddComponent<UISpriteSheetAnim>();

            // Set each value from fields in original to destination
            foreach (FieldInfo field in fields)
            {
                field.SetValue(clonedComponent, field.GetValue(original));
            }
            // render is pointed at the destination, so the copy drives the child renderer rather
            // than whatever the original referenced.
            clonedComponent.sprites = original.sprites; clonedComponent.render = destination;

            return clonedComponent;
        }
        #endregion
    }
}
