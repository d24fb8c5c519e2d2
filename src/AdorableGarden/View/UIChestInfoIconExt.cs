/*
 * Fills a chest's anchor with the visual that fits its spec type. The anchor prefab comes from the
 * chest for the requested icon type, falling back to the prefab already on the anchor. Each type
 * branch then activates the anchor, loads the prefab and initializes the child component for that
 * type: resource counts, gear, loot box art, house decor, outfit, pet skin, unit, perk sprite or
 * merge item. A missing chest, a missing prefab or an unhandled type hides the anchor.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// This method handles how an icon look.
    /// For example, it could be a simple image icon or spine animation.
    /// </summary>
    public static class UIChestInfoIconExt
    {
        public static void OnInitialize(
            BaseGame game,
            BaseGameView gameView,
            UIChestInfoIcon iconInfo)
        {
            if (iconInfo.Chest == null)
            {
                iconInfo.anchorIcon.gameObject.SetActive(false);
                return;
            }
            
            SkyAssetPrefab anchorIconPrefabOld = iconInfo.anchorIcon.prefab;
            SkyAssetPrefab anchorIconPrefab = iconInfo.Chest.GetLootIconPrefab(iconInfo.iconType)
                                              ?? anchorIconPrefabOld;

            // Hides the anchor when the chest gives no prefab for this icon type and the anchor
            // has none either.
            if (anchorIconPrefabOld?.IsSet() != true && anchorIconPrefab == null)
            {
                iconInfo.anchorIcon.gameObject.SetActive(false);
                return;
            }
            
            SpecType specType = iconInfo.Chest.specType;

            // Resource
            if (specType.IsSupportedType())
            {
                iconInfo.anchorIcon.gameObject.SetActive(true);
                iconInfo.anchorIcon.SetPrefab(anchorIconPrefab);
                
                // The child components here are null-checked, so a prefab without the expected
                // component leaves the anchor active but empty.
                UIResourceInfo icon = iconInfo.anchorIcon.AddOrGetChild<UIResourceInfo>();
                icon?.Initialize(game, specType, iconInfo.Chest.dropCount);
                return;
            }
            
            // Equipment
            if (specType.IsEquipment())
            {
                iconInfo.anchorIcon.gameObject.SetActive(true);
                iconInfo.anchorIcon.SetPrefab(anchorIconPrefab);
                
                UIGearInfo icon = iconInfo.anchorIcon.AddOrGetChild<UIGearInfo>();
                // dropLvl contains equipment uniqueId
                icon?.Initialize(game, gameView, iconInfo.Chest.dropLvl);
                return;
            }
            
            // Loot box
            if (specType == SpecType.LootBox)
            {
                iconInfo.anchorIcon.gameObject.SetActive(true);
                iconInfo.anchorIcon.SetPrefab(anchorIconPrefab);
                
                // Large loot box icons either use the template's own large prefab on a nested
                // anchor (guaranteed loot boxes only), or add the anchor prefab as a plain child.
                // The sprite lookup below is skipped in both cases.
                if (iconInfo.iconType == ChestIconType.Large)
                {
                    
                    LootboxTemplate template = LootboxTemplate.GetLootboxTemplateById(iconInfo.Chest.dropType);
                    if (template is GuaranteedLootboxTemplate guaranteedLootboxTemplate)
                    {
                        UIAnchor lootBoxTypeIcon = iconInfo.anchorIcon.AddOrGetChild<UIAnchor>();
                        lootBoxTypeIcon.SetPrefab(guaranteedLootboxTemplate.largeIconPrefab);
                        lootBoxTypeIcon.AddChild();
                        return;
                    }

                    iconInfo.anchorIcon.AddChild();

                    return;
                }
                
                SkyAssetSpriteRenderer icon = iconInfo.anchorIcon.AddOrGetChild<SkyAssetSpriteRenderer>();
                LootboxTemplate lootBoxTemplate = LootboxTemplate.GetLootboxTemplateById(iconInfo.Chest.dropType);
                // If the loot box template is not found, the sprite renderer keeps whatever sprite
                // it already had.
                if(lootBoxTemplate != null)
                    icon.SetAndUpdateSprite(lootBoxTemplate.smallIconSprite);
                
                return;
            }
            
            // Housedecor
            if (specType == SpecType.HouseDecor)
            {
                // Unlike the other branches, an anchor that already has a set prefab keeps it, and
                // the chest prefab is used only when it has none.
                if (!iconInfo.anchorIcon.prefab.IsSet())
                {
                    iconInfo.anchorIcon.SetPrefab(anchorIconPrefab);
                }

                if (iconInfo.anchorIcon.prefab != null)
                {
                    // Unlike the other branches, the anchor is activated here only once a
                    // child to show is found.
                    UIHouseDecorInfo uiHouseDecorInfo = iconInfo.anchorIcon.AddOrGetChild<UIHouseDecorInfo>();
                    if (uiHouseDecorInfo != null)
                    {
                        iconInfo.anchorIcon.gameObject.SetActive(true);
                        uiHouseDecorInfo.Initialize(game, gameView, iconInfo.Chest.dropType);
                        return;
                    }
                    
                    
                    // This fallback is used when the prefab has no UIHouseDecorInfo. The Icon type
                    // shows the decor-category sprite, and every other type shows the decor's
                    // thumbnail.
                    SkyAssetSpriteRenderer icon = iconInfo.anchorIcon.AddOrGetChild<SkyAssetSpriteRenderer>(); 
                    if (icon != null)
                    {
                        iconInfo.anchorIcon.gameObject.SetActive(true);
                        HouseDecorTemplate template = HouseDecorTemplate.GetById(iconInfo.Chest.dropType);
                        
                        if (iconInfo.iconType == ChestIconType.Icon)
                        {
                            icon.SetAndUpdateSprite(template.decorType.GetDecorTypeIconSprite());
                            return;
                        }
                        
                        icon.SetAndUpdateSprite(template.thumbnailSprite);

                        return;
                    }
                }

                // If neither child component is found, the anchor's active state is left as it
                // was.
                return;
            }
            
            // Outfit
            if (specType == SpecType.Outfit)
            {
                iconInfo.anchorIcon.gameObject.SetActive(true);
                iconInfo.anchorIcon.SetPrefab(anchorIconPrefab);

                UIOutfitInfo uiOutfitInfo = iconInfo.anchorIcon.AddOrGetChild<UIOutfitInfo>();
                uiOutfitInfo?.Initialize(game, gameView, iconInfo.Chest.dropType);
                
                return;
            }
            
            // Skin
            if (specType == SpecType.PetSkin)
            {
                iconInfo.anchorIcon.gameObject.SetActive(true);
                iconInfo.anchorIcon.SetPrefab(anchorIconPrefab);

                UISkinInfo uiSkinInfo = iconInfo.anchorIcon.AddOrGetChild<UISkinInfo>();
                uiSkinInfo?.Initialize(game, gameView, iconInfo.Chest.dropType);
                
                return;
            }

            // Unit
            if (specType == SpecType.Unit)
            {
                iconInfo.anchorIcon.gameObject.SetActive(true);
                iconInfo.anchorIcon.SetPrefab(anchorIconPrefab);

                UIUnitInfo uiUnitInfo = iconInfo.anchorIcon.AddOrGetChild<UIUnitInfo>();
                uiUnitInfo?.Initialize(game, gameView, iconInfo.Chest.dropType);
                
                return;
            }

            // Perk
            if (specType == SpecType.Perk)
            {
                iconInfo.anchorIcon.gameObject.SetActive(true);
                iconInfo.anchorIcon.SetPrefab(anchorIconPrefab);

                PerkTemplate perkTemplate = PerkTemplate.GetTemplateById(iconInfo.Chest.dropType);
                // The sprite child is created only when the perk template and its icon both exist.
                // Otherwise the anchor shows the bare prefab.
                if (perkTemplate?.iconSprite != null)
                {
                    SkyAssetSpriteRenderer spriteRenderer = iconInfo.anchorIcon.AddOrGetChild<SkyAssetSpriteRenderer>();
                    spriteRenderer?.SetAndUpdateSprite(perkTemplate.iconSprite);
                }
                
                return;
            }
            
            // Merge Item
            if (specType == SpecType.Merge)
            {
                iconInfo.anchorIcon.gameObject.SetActive(true);
                iconInfo.anchorIcon.SetPrefab(anchorIconPrefab);

                UIMergeItemInfo uiMergeItemInfo = iconInfo.anchorIcon.AddOrGetChild<UIMergeItemInfo>();
                uiMergeItemInfo?.Initialize(game, gameView, iconInfo.Chest.dropType);
                
                return;
            }

            // Any spec type not handled above ends here and hides the anchor.
            iconInfo.anchorIcon.gameObject.SetActive(false);
        }
    }
}
