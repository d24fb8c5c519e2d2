/*
 * Configures one item cell of the info view from flags its caller passes in. These set whether the
 * item is shown or masked by a question mark, the arrow, generator, selected, chance-up and new
 * markers, clickability, and the drop-chance label.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public class UIMergeItemInfoItemViewExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIMergeItemInfoItemView itemView, string templateId, bool isRevealed, bool isSelected = false, bool hasArrow = false, float chance = 0f, bool hasChancesUpIcon = false, bool hasNewItemIcon = false)
        {
            // A selected item is shown even if it is not yet revealed, but the button below is
            // interactable only for revealed items.
            var showItem = isSelected || isRevealed;
            itemView.questionmark?.SetActive(!showItem);
            itemView.spriteRndr?.gameObject.SetActive(showItem);

            itemView.arrow?.SetActive(hasArrow);

            var genTemplate = itemView.GetItemTemplate() as MBGenItemTemplate;
            itemView.generatorIcon?.gameObject.SetActive(showItem && genTemplate != null);

            itemView.selectedIcon?.gameObject.SetActive(isSelected);

            if (itemView.button.gameObject != null)
            {
                itemView.button.IsInteractable = isRevealed;
            }

            var isValidChance = chance > 0;
            itemView.dropChance?.gameObject.SetActive(isValidChance);
            if (isValidChance && itemView.dropChance != null)
            {
                // The chance is a 0 to 1 fraction turned into a whole percent rounded down, so
                // 0.255 becomes 25; a zero or negative chance hides the label.
                itemView.dropChance.text = new StringParamLoc(I2.Loc.ScriptLocalization.Common.Percent ,Mathf.FloorToInt(chance * 100));
            }
            
            itemView.chanceUpIcon?.gameObject.SetActive(hasChancesUpIcon);
            itemView.newIcon?.gameObject.SetActive(hasNewItemIcon);
        }
    }
}
