/*
 * Shows the daily streak's remaining repair charges as a label, a count text and a row of slot
 * indicators.
 */
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class DailyStreakRepairChargesViewExt
    {
        private const string TERM_LABEL = "DailyStreak/RepairChargesLabel";

        public static void Initialize(BaseGame game, BaseGameView gameView, DailyStreakRepairChargesView view)
        {
            if (view == null || game == null)
            {
                return;
            }

            var manager = game.dailyStreakManager;
            // A missing streak manager counts as zero charges, which leaves every slot empty.
            var remaining = manager?.repairCharges ?? 0;
            // Capacity is fixed at 2 for the count text, whatever the number of slots in the view;
            // with 1 charge left the text reads 1/2.
            var maxCapacity = 2;

            if (view.labelText != null)
            {
                view.labelText.SetText(new StringParamLoc(TERM_LABEL));
            }

            if (view.countText != null)
            {
                view.countText.SetText(remaining + "/" + maxCapacity);
            }

            if (view.slots == null)
            {
                return;
            }

            for (var i = 0; i < view.slots.Length; i++)
            {
                var slot = view.slots[i];
                if (slot == null)
                {
                    continue;
                }

                // Slots fill from the left: with 1 charge remaining, slot 0 is filled and every
                // later slot is empty.
                slot.SetFilled(i < remaining);
            }
        }
    }
}
