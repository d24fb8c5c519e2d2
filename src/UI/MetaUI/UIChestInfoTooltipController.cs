/*
 * Handles a click on a chest's info button. For guest, decor and skin chests it opens a detail
 * overlay loaded from an asset bundle, passing the chest's dropType to the view's Initialize.
 * Every other type falls back to a tooltip anchored to the button, showing the type's name and the
 * loot description.
 */
using Miraren.Loot;
using Miraren.Numeric;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// 负责处理 UIChestInfoTooltip 的业务逻辑
    /// </summary>
    public static class UIChestInfoTooltipController
    {
        public static void OnButtonClick(
            TravellersCafe.Core.CoreGame game,
            TravellersCafe.View.CoreGameView gameView,
            UIChestInfoTooltip infoTooltip,
            LootData.Chest chest
        ) {
            if (chest == null)
                return;

            switch (chest.specType) {
                case SpecType.Cus_Guest: {
                    // Loads the GuestInfoView prefab from the guest-manage bundle path, then
                    // creates and opens it as an overlay.
                    SkyAssetPrefab uiPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "shared/guestmanage/prefabs", "GuestInfoView");
                    var guestInfo = UIOverlayController.instance.CreateOverlay<GuestInfoView>(uiPrefab);
                    guestInfo.Initialize(game, gameView, chest.dropType);
                    guestInfo.Open();
                    }
                    break;
                
                case SpecType.Decor:
                case SpecType.Cus_DecorPerk: {
                    SkyAssetPrefab uiPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "shared/decorupgrade/prefabs", "DecorPurchaseView_Tooltip");
                    // The overlay is created as a plain UIOverlay, so the DecorInfo component on
                    // it is fetched to initialize it. Guest and skin views initialize directly
                    // instead.
                    var decorInfo = UIOverlayController.instance.CreateOverlay<UIOverlay>(uiPrefab);
                    decorInfo.GetComponent<DecorInfo>().Initialize(game, gameView, chest.dropType);
                    decorInfo.Open();
                    }
                    break;
                
                case SpecType.Skin:
                case SpecType.Cus_SkinInfo: {
                    // Skin and skin-info chests share one tooltip prefab from the skin-manage
                    // bundle.
                    SkyAssetPrefab uiPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "shared/skinmanage/prefabs", "SkinInfoView_Tooltip");
                    var skinInfo = UIOverlayController.instance.CreateOverlay<SkinInfoView>(uiPrefab);
                    skinInfo.Initialize(game, gameView, chest.dropType);
                    skinInfo.Open();
                    }
                    break;
                
                default: {
                    string desc = chest.GetLootDescription();
                    // Opens a tooltip only when the chest has a description, so chest types
                    // without one do nothing on click.
                    if (!string.IsNullOrEmpty(desc)) {
                        gameView.GetSubView<TooltipSubView>().OpenTooltip(
                        	infoTooltip.button.transform,
                        	chest.specType.ToNameString(),
                        	desc, 
                        	false
                    	);
                    }
                    }
                    break;
            }
        }
    }
}
