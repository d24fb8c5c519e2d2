/*
 * Shows an outfit's rarity as a name, a star count, and primary and secondary rarity colors on two
 * sets of graphics. The rarity comes from the outfit template when one exists; otherwise the
 * Rarity already on the component is used.
 */
using I2.Loc;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIOutfitInfoRarityExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIOutfitInfoRarity rarityInfo)
        {
            var outfitTemplate = rarityInfo.GetOutfitTemplate();
            if (outfitTemplate != null)
                rarityInfo.Rarity = outfitTemplate.rarity;
        
            string rarityName = null;
            // The color lookup uses the enum's integer value minus one.
            ViewUIUtil.GetRarityColor(((int)rarityInfo.Rarity) - 1, out var primaryColor, out var secondaryColor);

            // Legendary and Mythic share the Legendary name; any other value leaves the name null.
            switch (rarityInfo.Rarity)
            {
                case GearRarity.Common:
                    rarityName = ScriptLocalization.Rarity.Common;
                    break;
                case GearRarity.Rare:
                    rarityName = ScriptLocalization.Rarity.Rare;
                    break;
                case GearRarity.Epic:
                    rarityName = ScriptLocalization.Rarity.Epic;
                    break;
            
                case GearRarity.Legendary:
                case GearRarity.Mythic:
                    rarityName = ScriptLocalization.Rarity.Legendary;
                    break;
            }
            rarityInfo.rarityText?.SetText(rarityName);

            int numStars = rarityInfo.Rarity.ToStarCount();
            
            // The star count is clamped to 1..4, so the selector index runs 0..3. For example, a
            // count of 5 shows 4 stars at index 3.
            numStars = Mathf.Clamp(numStars, 1, 4);
            if ( rarityInfo.starsSelector != null )
                rarityInfo.starsSelector.SetSpriteIndex(numStars - 1);
            
            if ( rarityInfo.starsPool != null )
            {
                // The call's effect on the pool is what matters here; nothing is done for each
                // star.
                foreach ( var star in rarityInfo.starsPool.GetAndReleaseRemaining(numStars) )
                {
                }
            }
        
            foreach ( var graphic in rarityInfo.majorColorGraphics )
            {
                // Text graphics get a color converted by RarityGraphicToTextColor through
                // SetColor; other graphics get the raw color directly.
                if (graphic is TMPro.TMP_Text)
                {
                    graphic.SetColor(primaryColor.RarityGraphicToTextColor());
                }
                else
                {
                    graphic.color = primaryColor;
                }
            }
        
            foreach ( var graphic in rarityInfo.minorColorGraphics )
            {
                if(graphic is TMPro.TMP_Text)
                {
                    graphic.SetColor(secondaryColor.RarityGraphicToTextColor());
                }
                else
                {
                    graphic.color = secondaryColor;
                }
            }
        }
    }
}
