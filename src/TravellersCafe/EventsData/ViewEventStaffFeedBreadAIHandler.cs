/*
 * Feeds a bread from the shared bread list to a staff member, turning the bread's hearts into
 * staff XP. The handler first checks that the staff exists, is below max level, and that the bread
 * at the given index matches the one in the event by id and heart count, throwing on any mismatch.
 * If the XP gain crosses a level that has a dialog, the feeding moves to a coroutine that shows
 * the dialogs level by level under pause, save, input and tutorial locks; otherwise the bread is
 * consumed and the XP given at once.
 */
using System.Collections;
using Miraren.Account;
using Miraren;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using UnityEngine;


namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventStaffFeedBreadAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            ViewEventStaffFeedBreadData eventData = (ViewEventStaffFeedBreadData)myEventData;
            CoreGame coreGame = context.game;

            // get parameteres
            Staff staff = coreGame.staffManager.Get(eventData.staffId);
            if (staff == null)
            {
                throw new UnityException("Staff Not Found: " + eventData.staffId);
            }
            // A max-level staff cannot take XP, so feeding one is treated as an invalid event.
            if (staff.lvl >= CoreGameSettings.GetSettings().maxUnitLvl)
            {
                throw new UnityException("Staff is at max level: " + eventData.staffId);
            }

            // check whether callback's "bread" is the same as the bread in the bread list
            Bread bread = coreGame.GetBreadByIndex(eventData.breadIndex);
            // Guards against the list changing between the view's click and this handler, such as
            // another bread being consumed and the indices shifting.
            if (bread.breadId != eventData.bread.breadId)
            {
                throw new UnityException("Bread Id Mismatch: " + bread.breadId + " vs " + eventData.bread?.ToString());
            }
            if (bread.GetTotalHearts() != eventData.bread.GetTotalHearts())
            {
                throw new UnityException("Bread Hearts Mismatch: " + bread.GetTotalHearts() + " vs " + eventData.bread.GetTotalHearts());
            }

            // get heart count
            BreadData breadData = BreadData.GetBreadById(bread.breadId);
            if (breadData == null)
            {
                // Only checks that the bread id exists in the template data; the hearts themselves
                // come from the bread instance.
                throw new UnityException("Failed to find BreadData: " + bread.breadId);
            }
            int addHearts = bread.GetTotalHearts();

            // calculate staff new state
            coreGame.CalculateNewStaffLvl(staff.xp, staff.lvl, addHearts, out int extraHearts, out int newLvl);

            DialogSequence dialogSeq = null;
            
            // get level up dialog
            if (staff.lvl != newLvl)
            {
                // Only asked when the feed actually changes level.
                dialogSeq = GetLevelUpDialogSequence(staff, newLvl);
            }

            // start sequence
            if (dialogSeq == null)
            {
                // No level-up dialog: the bread is consumed and all hearts go to the staff
                // immediately, with no locks taken.
                coreGame.ConsumeBread(eventData.breadIndex, bread.breadId);
                coreGame.GiveStaffXP(staff.staffId, addHearts);
                return;
            }
            else
            {
                // Runs on the view's MonoBehaviour so the dialogs can wait across frames; the
                // bread is not consumed until the coroutine reaches its end.
                context.view.StartCoroutine(GiveBreadAndDialog(context, eventData.breadIndex, eventData.bread.breadId, staff));
            }
        }

        /// <summary>
        /// Returns the first dialog found for the levels after the current one up to newLvl, or
        /// null. For example, from level 2 to 5 it checks levels 3, 4 and 5 in that order.
        /// </summary>
        private DialogSequence GetLevelUpDialogSequence(Staff staff, int newLvl)
        {
            // check whether need to activate dialog
            for (int i = staff.lvl + 1; i <= newLvl; ++i)
            {
                DialogSequence dialogSeq = DialogData.GetDialogSequence(staff.staffId, i);
                if (dialogSeq != null)
                {
                    return dialogSeq;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the bread's XP in chunks around level-up dialogs; the locks taken here are
        /// released in reverse order at the end, so the game stays paused and unsaved while dialogs
        /// show.
        /// </summary>
        private IEnumerator GiveBreadAndDialog(GameLogicContext context, int breadIndex, string breadId, Staff staff)
        {

            PlayerDataSubManager playerDataSubManager = MetaManager.instance.GetSubManager<PlayerDataSubManager>();

            var tutorialView = context.view.GetSubView<TutorialSubView>();

            context.ai.IncPauseLock("UnitLevelUp");
            playerDataSubManager.IncSaveLock("UnitLevelUp");
            TutorialSubViewController.StartInputLock();
            context.ai.tutorialAI.IncTutorialLock("StaffLevelUpDialog");

            // General formula
            int addHearts = context.game.GetBreadByIndex(breadIndex).GetTotalHearts();
            // Recomputes the target level from the bread now at the index rather than reusing the
            // values from ExecuteInternal.
            context.game.CalculateNewStaffLvl(staff.xp, staff.lvl, addHearts, out int extraHearts, out int newLvl);
            // Starting at minus the current XP makes the first level's chunk only the XP still
            // missing. Example: xp 4, 20 hearts, costs 10 then 8, dialog at level 4: i=3 gives 6,
            // i=4 gives 14, which is then granted, leaving 6 for the end.
            int xpToGive = -staff.xp;
            int xpRemaining = addHearts;
            // XP is given level by level. For example, going from level 2 to level 4 with a dialog
            // only at level 4, xpToGive adds the rest of the level 2→3 cost and the 3→4 cost, gives
            // that XP when the dialog is reached, and gives whatever is left after the loop.
            for (int i = staff.lvl + 1; i <= newLvl; ++i)
            {
                // Sequential for each level
                int lvlIndex = i - 1;
                CoreGameSettings settings1 = CoreGameSettings.GetSettings();
                int lvlHearts = settings1.GetUnitXpToNextLevel(lvlIndex);
                xpToGive += lvlHearts;
                DialogSequence dialogSeq = DialogData.GetDialogSequence(staff.staffId, i);
                if (dialogSeq != null)
                {
                    // The dialog is shown only when the sole tutorial lock is the one this
                    // coroutine took; otherwise it is skipped but the XP is still given.
                    if ((context.ai.tutorialAI.NumTutorialLocks() == 0) ||
                        (context.ai.tutorialAI.NumTutorialLocks() == 1 && context.ai.tutorialAI.IsHaveTutorialLockByType("StaffLevelUpDialog")))
                    {
                        yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, dialogSeq, true);
                    }
                    context.game.GiveStaffXP(staff.staffId, xpToGive);
                    xpRemaining -= xpToGive;
                    xpToGive = 0;
                    // Short pause between a dialog and the next level's processing.
                    yield return new WaitForSeconds(0.3f);
                }
            }

            // Check lvl up
            context.game.ConsumeBread(breadIndex, breadId);
            // Whatever was not given at dialog levels, including XP beyond the last level reached,
            // goes here, so the total granted equals the bread's hearts.
            context.game.GiveStaffXP(staff.staffId, xpRemaining);

            context.ai.tutorialAI.DecTutorialLock("StaffLevelUpDialog");
            TutorialSubViewController.EndInputLock();

            playerDataSubManager.DecSaveLock("UnitLevelUp");
            context.ai.DecPauseLock("UnitLevelUp");
        }
    }
}
