/*
 * Opens the detail UI that fits a chest's spec type when its info button is tapped. Resource-like
 * types and some others show a plain tooltip at the tapped transform. Equipment, outfits, units,
 * merge items and (behind a config flag) loot boxes open their own info or overlay views. Every
 * path goes through shared MetaManager sub-views: TooltipSubView for text tooltips, and
 * OverlaySubView for views that must first be created and then opened.
 */
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// This method handles how to open a tooltip.
    /// </summary>
    public static class UIChestInfoTooltipExt
    {

        /// <summary>
        /// Left empty, so the tooltip needs no setup, and all work happens on click.
        /// </summary>
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIChestInfoTooltip tooltipInfo)
        {
            
        }


        public static void OnButtonClick(BaseGame game, BaseGameView gameView, UIChestInfoTooltip tooltipInfo)
        {
            LootChest chest = tooltipInfo.Chest;
            // The button's own transform is the anchor for any text tooltip that opens.
            OpenChestInfo(game, gameView, chest, tooltipInfo.transform);
        }

        public static void OpenChestInfo(BaseGame game, BaseGameView gameView, LootChest chest,
            Transform pointerWorldPos)
        {
            if (chest == null)
            {
                return;
            }
            
            SpecType specType = chest.specType;
            
            // Resource, FestivalResource, MergeResource, and MergeCurrency
            if (specType.IsResource() || specType.IsFestivalResource() || specType.IsMergeResource() || specType.IsMergeCurrency())
            {
                string lootName = chest.GetLootName();
                string lootDesc = chest.GetLootDescription();
                OpenSimpleTooltip(pointerWorldPos, lootName, lootDesc);
                return;
            }

            switch (specType)
            {
                // Equipment
                case SpecType.Equipment:
                case SpecType.MysteryEquipment:
                {
                    // For equipment, dropLvl is used as the gear id. Nothing opens if the game is
                    // not a GardenGame or the gear manager has no item with that id.
                    Equipment equipment = (game as GardenGame)?.gearManager.GetEquipment(chest.dropLvl);
                    if (equipment == null)
                    {
                        return;
                    }
                    UIGearInfoButtonExt.OpenGearInfoView(
                        game as GardenGame,
                        gameView as GardenGameView,
                        equipment.templateId,
                        gid: chest.dropLvl,
                        showTemplateInfoOnly: false);
                    return;
                }

                // Outfit
                case SpecType.Outfit:
                {
                    UIOutfitInfoButtonExt.OpenOutfitInfoView(game, gameView, chest.dropType, true);
                    return;
                }

                // Loot box
                case SpecType.LootBox:
                {
                    // Loot box details open only when this config flag is on. Otherwise the case
                    // breaks, and nothing is shown or logged.
                    if (ConfigUtilExt.IsGear_Outfit())
                    {
                        SkyAssetPrefab lootBoxDetailedViewPrefab = new SkyAssetPrefab(AssetLoadType.Address, "meta/lootbox/prefabs", "LootBoxInfoView_Outfit");
                        OverlaySubView overlaySubView = global::MetaManager.instance.view.GetSubView<OverlaySubView>();

                        // The overlay view is created from the addressable prefab and initialized
                        // before it is opened, so it shows filled in.
                        LootBoxInfoDetailedView lootBoxDetailedView = overlaySubView.Create<LootBoxInfoDetailedView>(lootBoxDetailedViewPrefab);
                        lootBoxDetailedView.Initialize(game, gameView, chest.dropType);
                        overlaySubView.Open(lootBoxDetailedView);
                        return;
                    }
                    break;
                }

                // House decor
                case SpecType.HouseDecor:
                {
                    HouseDecorTemplate template = HouseDecorTemplate.GetById(chest.dropType);
                    string headerText = ScriptLocalization.House.Decor;
                    string desc = "For decorating houses";
                    OpenSimpleTooltip(pointerWorldPos, headerText, desc);
                    break;
                }
                
                // Unit
                case SpecType.Unit:
                {
                    // Addressables
                    SkyAssetPrefab unitInfoPrefab = new SkyAssetPrefab(AssetLoadType.Address, "units/shared/prefabs", "UIUnitInfoView");
                    OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();

                    // The unit info component is optional on the created overlay. The overlay
                    // opens even when that component is missing.
                    UIOverlay uiOverlay = overlaySubView.Create<UIOverlay>(unitInfoPrefab);
                    UIUnitInfo uiUnitInfo = uiOverlay.GetComponent<UIUnitInfo>();
                    uiUnitInfo?.Initialize(game, gameView, chest.dropType);
                    
                    overlaySubView.Open(uiOverlay);
                    break;
                }

                // Pet Skin
                case SpecType.PetSkin:
                {
                    // The skin template is read without a null check, and its name is used as the
                    // tooltip header.
                    SkinTemplate skinTemplate = SkinTemplate.GetById(chest.dropType);

                    string headerText = skinTemplate.name;
                    string desc = chest.GetLootDescription();
                    OpenSimpleTooltip(pointerWorldPos, headerText, desc);
                    
                    break;
                }
                
                // Perk
                case SpecType.Perk:
                {
                    PerkTemplate perkTemplate = PerkTemplate.GetTemplateById(chest.dropType);
                    // No tooltip opens if the perk id has no template.
                    if (perkTemplate != null)
                    {
                        string headerText = perkTemplate.perkTitle;
                        string desc = perkTemplate.perkDes;
                        OpenSimpleTooltip(pointerWorldPos, headerText, desc);
                    }
                    break;
                }
                
                // Merge Item
                case SpecType.Merge:
                    // These "as" casts give null when the game or view are not house variants.
                    ViewMergeUtil.OpenInfoView(game as HouseGame, gameView as HouseGameView, chest.dropType);
                    break;
                default:
                    // Any type that reaches this default case is logged as an error, and no UI
                    // opens.
                    SkyDebug.LogError($"[UIChestInfoTooltipExt] Unsupported chest type: {specType}");
                    break;
            }
        }
        
        /// <summary>
        /// Every text tooltip opens through this helper, positioned at the given transform.
        /// </summary>
        private static void OpenSimpleTooltip(Transform targetTrans, string title, string desc)
        {
            global::MetaManager.instance.view.GetSubView<TooltipSubView>()
                .OpenTooltip(targetTrans, title, desc);
        }
    }
}
