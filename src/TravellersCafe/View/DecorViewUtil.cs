/*
 * Holds the shared rules that decide which decors appear in lists and whether a slot has a decor
 * ready to unlock. The decor info and upgrade controllers both use them.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.View
{
    public static class DecorViewUtil
    {
        /// <summary>
        /// A decor is listed only if its data exists and is flagged for the player, and then only
        /// if it is in the purchase list, already unlocked, or has at least one owned shard.
        /// Example: a locked player decor outside the purchase list with 0 shards is hidden, and
        /// owning one shard makes it listed.
        /// </summary>
        public static bool IsShowDecorInList(CoreGame game, string decorTemplateId)
        {
            var decorData = DecorData.GetDecorById(decorTemplateId);
            if (decorData == null || decorData.isForPlayer == false)
            {
                return false;
            }

            return decorData.isPurchaseList || game.IsDecorUnlocked(decorTemplateId) || game.CountDecorShards(decorTemplateId) > 0;
        }

        /// <summary>
        /// Returns true at the first player decor that is listed, affordable by its costs, still
        /// locked, and has every unlock requirement met; null requirements count as met.
        /// </summary>
        public static bool IsDecorSlotHaveUpgradeableDecor(CoreGame game, string decorSlotId)
        {
            var decorSlot = DecorSlotData.GetDecorSlotByTemplateId(decorSlotId);
            int numDecors = decorSlot.GetNumDecorTemplatesForPlayer();
            for (int i = 0; i < numDecors; i++)
            {
                string decorTemplateId = decorSlot.GetDecorTemplateIdForPlayerByIndex(i);
                
                var decorData = DecorData.GetDecorById(decorTemplateId);
                // Because of the && order, GetCosts is only reached after IsShowDecorInList has
                // confirmed that decorData is non-null.
                if (IsShowDecorInList(game, decorTemplateId)
                    && game.IsHaveEnough(decorData.GetCosts(game))
                     && !game.IsDecorUnlocked(decorTemplateId))
                {
                    //show if unlock it
                    bool needShow = true;
                    if (decorData.requirements != null)
                    {
                        foreach (var requirement in decorData.requirements)
                        {
                            if (!game.IsUnlockRequirementMet(requirement))
                            {
                                needShow = false;
                                break;
                            }
                        }
                    }
                    if (needShow)
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }
    }
}
