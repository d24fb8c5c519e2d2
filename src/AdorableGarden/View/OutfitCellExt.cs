/*
 * Fills an OutfitCell's parts from the game state for its template id. These are the outfit info,
 * the equipped panel with the icon of the avatar wearing the outfit, the lock overlay, the choice
 * between the unavailable icon and the level progress panel, and the level-up alert. Refresh
 * ignores its outfitId argument and repeats the full setup from the cell's own TemplateId.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class OutfitCellExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, OutfitCell outfitCell)
        {
            var templateId = outfitCell.TemplateId;
            
            outfitCell.outfitInfo.Initialize(game, gameView, templateId);
            
            // is outfit equipped
            bool isEquipped = game.avatarManager.IsOutfitEquipped(templateId, out int avatarIndex);
            if(outfitCell.equippedPanel != null)
            {
                outfitCell.equippedPanel.SetActive(isEquipped);
            }
            // When the outfit is not equipped, the avatar icon is not reset here.
            if ( isEquipped )
            {
                var avatar = game.avatarManager.GetByIndex(avatarIndex);
                outfitCell.equippedAvatarIcon.Initialize(game, gameView, avatar);
            }

            bool isUnlocked = game.outfitManager.IsOutfitUnlocked(templateId);
            // The lock overlay is faded through alpha rather than deactivated.
            outfitCell.lockedPanel.alpha = isUnlocked ? 0.0f : 1.0f;
         
            var outfitTemplate = OutfitTemplate.GetById(templateId);
            int mainChapterUnlocked = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.UnlockChapterMain);
            // Available means any one of these holds: the player owns shards, the level is above
            // -1 (so level 0 counts), or the outfit unlocks in a main chapter the player has
            // reached. A negative unlockMainChap turns off that last route. For example,
            // unlockMainChap 3 with UnlockChapterMain 3 counts as available.
            if ( ( game.outfitManager.GetShardCount(templateId) > 0 ) || ( game.outfitManager.GetLvl(templateId) > -1f ) || ( outfitTemplate.unlockMainChap >= 0 && mainChapterUnlocked >= outfitTemplate.unlockMainChap ) )
            {
                outfitCell.unavailableIcon.alpha = 0.0f;
                outfitCell.lvlProgressPanel.alpha = 1.0f;
            }
            else
            {
                // signal that this outfit is not available yet (show question marks etc...)
                outfitCell.unavailableIcon.alpha = 1.0f;
                outfitCell.lvlProgressPanel.alpha = 0.0f;
            }
            
            // alerts
            UpdateAlert(game, gameView, outfitCell);
        }
        
        public static void Refresh(BaseGame game, BaseGameView gameView, OutfitCell outfitCell, string outfitId)
        {
            OnInitialize(game, gameView, outfitCell);
        }

        private static void UpdateAlert(BaseGame game, BaseGameView gameView, OutfitCell outfitCell)
        {
            bool hasAlert = game.outfitManager.IsCanLevelUp(outfitCell.TemplateId);
            // Whether the alert child is added or removed follows the level-up check.
            outfitCell.anchorAlert.AddOrRemoveChild(hasAlert);
        }
    }
}
