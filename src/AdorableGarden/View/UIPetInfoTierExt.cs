/*
 * Colors a pet tier display by rarity. With no pet it does nothing. Otherwise it sets the tier
 * text to the evolution name and picks two rarity colors from the pet's tier measured relative to
 * the adopt evolution tier. Major graphics take the first color and minor graphics the second;
 * text graphics get the color converted through RarityGraphicToTextColor, and other graphics take
 * it directly.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public static class UIPetInfoTierExt
    {
        /// <summary>
        /// Assumes UIPetInfo has valid content
        /// </summary>
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIPetInfoTier infoTier)
        {
            Pet pet = infoTier.Pet;
            if (pet == null)
            {
                return;
            }

            infoTier.tierText?.SetText(pet.tier.GetPetEvolutionName());

            // initialize tier name and rarity with respect to adopt tier
            int offset = PetEventController.GetAdoptEvoTier();
            // Example: a pet at tier 5 with an adopt tier of 2 looks up rarity 3, so the adopt
            // tier itself maps to rarity 0.
            ViewUIUtil.GetRarityColor(pet.tier - offset, out UnityEngine.Color colorMinRarity, out UnityEngine.Color colorMidRarity);

            foreach (Graphic graphic in infoTier.majorColorGraphics)
            {
                if (graphic is TMPro.TMP_Text)
                {
                    graphic.SetColor(ViewUIUtil.RarityGraphicToTextColor(colorMinRarity));
                }
                else
                {
                    graphic.color = colorMinRarity;
                }
            }

            foreach (Graphic graphic in infoTier.minorColorGraphics)
            {
                if (graphic is TMPro.TMP_Text)
                {
                    graphic.SetColor(ViewUIUtil.RarityGraphicToTextColor(colorMidRarity));
                }
                else
                {
                    graphic.color = colorMidRarity;
                }
            }
        }

        /// <summary>
        /// No cleanup is needed, because initialization only sets text and colors.
        /// </summary>
        public static void OnUnload(BaseGame game, BaseGameView gameView, UIPetInfoTier infoTier)
        {
        }
    }
}
