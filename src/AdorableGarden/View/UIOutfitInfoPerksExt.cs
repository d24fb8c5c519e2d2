/*
 * Writes an outfit's perk texts for one level: a primary perk line, plus one pooled line for each
 * secondary perk. Each line can be followed by the increase the next level would bring, shown in a
 * delta color. The level comes from the given Outfit or the outfit manager, and template-only mode
 * uses the max level. Deltas appear only when isShowNextLvlDelta is set, outside template-only
 * mode, and below the max level. The perks panel is hidden when there are no perks at all.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIOutfitInfoPerksExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIOutfitInfoPerks perksInfo)
        {
            var outfitTemplate = perksInfo.GetOutfitTemplate();
            
            int level = 0;
            if ( perksInfo.Outfit == null )
            {
                level = game.outfitManager.GetLvl(perksInfo.TemplateId);
            }
            else
            {
                level = perksInfo.Outfit.lvl;
            }
            
            if ( perksInfo.IsShowTemplateOnly )
            {
                level = outfitTemplate.GetMaxLvl();
            }

            // Because of the max-level check below, efx for level + 1 is read only when a next
            // level exists.
            bool showDelta = !perksInfo.IsShowTemplateOnly && perksInfo.isShowNextLvlDelta;
            if ( outfitTemplate.IsAtMaxLvl(level) )
                showDelta = false;
            
            
            bool hasPerks = false;
            
            // Primary Perk
            LootChest primaryPerk = outfitTemplate.GetPrimaryEfx(level);
            if ( primaryPerk != null )
            {
                // The builder is scoped by using, so it is disposed once the text has been set.
                using(var sb = StringBuild.Get())
                {
                    sb.Append((string)primaryPerk.GetGearPerkDescription());

                    if (showDelta)
                    {
                        // The next level's primary perk is dereferenced directly, so it must exist
                        // whenever showDelta is true. The delta is its dropCount minus the current
                        // one.
                        var primaryDelta = outfitTemplate.GetPrimaryEfx(level + 1).dropCount - primaryPerk.dropCount;
                        // Only an increase is appended; an equal or lower value adds nothing.
                        if ( primaryDelta > IdleNum.zero )
                        {
                            var primaryDeltaStr = GearUtil.PerkValueToString(primaryDelta);
                            sb.Append(" ");
                            sb.Append((string)new StringParamLoc(primaryDeltaStr, perksInfo.primaryDeltaColor));
                        }
                    }

                    perksInfo.primaryPerkText.SetText(sb.ToString());
                }

                perksInfo.primaryPerkText.gameObject.SetActive(true);

                hasPerks = true;
            }
            else
            {
                perksInfo.primaryPerkText.gameObject.SetActive(false);
            }
            
            // Releases the lines from the previous call before adding new ones, so a repeated
            // initialize does not stack lines.
            perksInfo.secondaryPerkTextPool.ReleaseAll();
            LootChest[] secPerks = outfitTemplate.GetSecondaryEfx(level);
            if ( secPerks != null && secPerks.Length > 0 )
            {
                hasPerks = true;
                perksInfo.secondaryPerkTextPool.gameObject.SetActive(true);
                LootChest[] secPerksNextLvl = null;
                if ( showDelta )
                {
                    secPerksNextLvl = outfitTemplate.GetSecondaryEfx(level + 1);
                }
                
                int numSecondary = secPerks.Length;
                for ( int i = 0; i < numSecondary; ++i )
                {
                    var textComp = perksInfo.secondaryPerkTextPool.Get<TMPro.TMP_Text>();
                    
                    var secondaryPerk = secPerks[i];

                    using ( var sb = StringBuild.Get() )
                    {
                        // Each line starts with a bullet and a 25px indent, which is closed after
                        // the optional delta.
                        sb.Append("• <indent=25px>");
                        sb.Append((string)secondaryPerk.GetGearPerkDescription());
                        
                        // Secondary perks are paired with the next level's perks by index. Entries
                        // beyond the next-level list's length get no delta.
                        if ( secPerksNextLvl != null && i < secPerksNextLvl.Length )
                        {
                            var secondaryPerkNextLvl = secPerksNextLvl[i];
                            
                            // Check if perks are the same idx, but are different perks, in case the data was mis-sent
                            if ( secondaryPerkNextLvl.specType == secondaryPerk.specType )
                            {
                                // As with the primary perk, only a positive dropCount difference
                                // is appended.
                                var secondaryDelta = secondaryPerkNextLvl.dropCount - secondaryPerk.dropCount;
                                if ( secondaryDelta > IdleNum.zero )
                                {
                                    var secondaryDeltaStr = GearUtil.PerkValueToString(secondaryDelta);
                                    sb.Append(" ");
                                    sb.Append((string)new StringParamLoc(secondaryDeltaStr, perksInfo.secondDeltaColor));
                                }
                            }
                        }
                        sb.Append("</indent>");
                        textComp.SetText(sb.ToString());
                    }
                }
            }
            else
            {
                // With no secondary perks, the whole pool container is hidden.
                perksInfo.secondaryPerkTextPool.gameObject.SetActive(false);
             }

            // hasPerks is true if either the primary perk or any secondary perk was written.
            perksInfo.perksPanel.SetActive(hasPerks);
        }
    }
}
