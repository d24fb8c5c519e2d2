/*
 * Fills one row of an account picker from a stored player record: its pid, how long ago it was
 * updated, gold, gems, heart level, chapter, and whether it is selected. Each value falls back to
 * zero or empty text when the part of the save it comes from is missing. The select button raises
 * the cell's onSelected with the player's pid, and selection is shown by swapping that button for
 * an icon.
 */
using Miraren.Numeric;
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine.Events;

namespace Miraren.AdorableGarden.View
{
    public static class ChooseAccountCellExt
    {
        public static void Initialize(ChooseAccountCell cell, dbPlayer player, string curPid)
        {
            cell.pidText.SetText(player.pid);

            // Age is server UTC time minus the record's updatedAt, shown as days, hours and
            // minutes.
            var lastUpdatedText = (ServerTimeSubManager.serverTimeUtc - player.updatedAt).GetTimeSpanString(TimeUtil.TimeSpanFormat.DaysHoursMinutes);
            cell.lastUpdatedText.SetText(lastUpdatedText);

            // Resources
            if (player.playerData?.gardenSave?.resourceManager != null)
            {
                // Gold is read from the garden save, and gems are read from the meta save below.
                var gold = player.playerData.gardenSave.resourceManager.Get(SpecType.Gold);
                cell.goldCountText.SetText(gold.ToString());
            }
            else
            {
                cell.goldCountText.SetText(0.ToString());
            }

            if (player.playerData?.metaSave?.resourceManager != null)
            {
                var gem = player.playerData.metaSave.resourceManager.Get(SpecType.Gem);
                cell.gemCountText.SetText(gem.ToString());
            }
            else
            {
                cell.gemCountText.SetText(0.ToString());
            }


            // Chapter
            if (player.playerData?.metaSave != null)
            {
                var heartLvl = player.playerData.metaSave.playerStatsManager.GetPlayerStat(PlayerStat.Level, 0);
                cell.heartLvlText.SetText(heartLvl.ToString());

                var prestigeLvl = player.playerData.metaSave.playerStatsManager.GetPlayerStat(PlayerStat.Prestige, 0);
                // Prestige picks the chapter by zero-based index, and the title shows it plus one,
                // so prestige 0 reads as chapter 1 with that chapter's name. An unknown index
                // clears the title.
                var chapter = ChapterTemplate.GetChapterByIndex(prestigeLvl);
                if (chapter != null)
                {
                    cell.chapterNameText.SetText(new StringParamLoc(ScriptLocalization.Prestige.ChapterTitle, prestigeLvl + 1, chapter.name));
                }
                else
                {
                    cell.chapterNameText.SetText(string.Empty);
                }
            }
            else
            {
                cell.heartLvlText.SetText(0.ToString());
                cell.chapterNameText.SetText(string.Empty);
            }


            SetIsSelected(cell, curPid == player.pid);
        }

        /// <summary>
        /// Exactly one of the select button and the selected icon is visible.
        /// </summary>
        public static void SetIsSelected(ChooseAccountCell cell, bool isSelected)
        {
            cell.selectButton.gameObject.SetActive(!isSelected);
            cell.selectedIcon.SetActive(isSelected);
        }
        
        //////////////
        // Event handlers
        //////////////
        
        public static void OnSelectButtonClick(ChooseAccountCell cell)
        {
            // Passes a null pid when no Player is set.
            cell.onSelected?.Invoke(cell.Player?.pid);
        }
    }
}
