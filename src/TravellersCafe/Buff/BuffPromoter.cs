/*
 * Runs a promoter staff's guest sources and its ad-driven auto promote on each buff tick, after
 * first ticking its child skip-ads buff. A rest-cycle batch queues a level-based number of guests
 * about one second apart and then waits out a cooldown. A passive timer adds one guest every 27 to
 * 33 seconds while the dispatcher queue is short. A watch-ad run calls Promote about every half
 * second for watchAdNumSec seconds. The batch and watch-ad counters, timers and cooldowns are kept
 * as data values on the Staff record, read at the start of each step and written back at the end,
 * while the passive timer is a field on this buff. StartAutoPromote begins a run, and
 * OnBuffUpdateAutoPromote then moves the unit between the dance state, the wait-for-click state
 * and no state.
 */
using System;
using I2.Loc;
using Miraren.BattlePop.GameStateManagement;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffPromoter : BuffStaffWithRest
    {
        /// <summary>
        /// Upper bound in seconds on the cooldown left after a watch-ad run ends; see the clamp in
        /// OnBuffUpdateAutoPromote.
        /// </summary>
        private const int MAX_WATCH_AD_CD_SEC = 30;
        /// <summary>
        /// Batch size per staff level, read through GetStatsByLvl. It is the refill used in
        /// DoneResting and also the default before any count is stored.
        /// </summary>
        public int[] numGuests = {6, 6, 6, 6, 7, 7, 7, 7, 8, 8, 8, 8, 9, 9, 9, 9, 10, 10, 10, 10, 11};
        public int[] restSec = InitSkillStats(300, -5);

        /// <summary>
        /// Child buffs are ticked at the start of every OnBuffUpdate, before the tutorial checks,
        /// so the skip-ads countdown runs even while the rest of this buff is gated.
        /// </summary>
        public Buff[] children = {new BuffSkipAdsBySec()};

        /// <summary>
        /// Passive guest timer, kept on this buff instance rather than in staff data. It starts at
        /// zero, so the first passive guest can come on the first eligible tick.
        /// </summary>
        private float secTillNextGuest = 0f;
        public int watchAdNumSec;

        public BuffPromoter()
        {
            // Length of one watch-ad run in seconds, taken from the game settings;
            // StartAutoPromote also uses it to set the cooldown that follows the run.
            watchAdNumSec = CoreGameSettings.GetSettings().watchAdAutoPromoteSec;

            des = ScriptLocalization.Staff_Promoter.BuffDes;
            // Maps each description placeholder to the field whose per-level value fills it.
            desKeyToNames = InitAbilityDesKeyNames(new object[]
            {
                "_X1", "numGuests",
                "_Y1", "restSec", 
                "_Z1", "watchAdNumSec"
            });
        }

        /// <summary>
        /// Refills the guest batch with the full level count, puts the first guest one second away
        /// and sets a cooldown of twice the rest time. OnBuffUpdateSkillAttractGuests calls this
        /// whenever the cooldown has passed, so an unused batch is refilled again after that long.
        /// With a rest value of 300 the refill comes 600 seconds later, while a spent batch sets a
        /// cooldown of just 300.
        /// </summary>
        public override void DoneResting(GameLogicContext context, long ownerInstanceId)
        {
            var owner = context.game.GetUnitByInstanceId(ownerInstanceId);
            var staff = context.game.staffManager.Get(owner.templateId);

            SetAutoPromoteGuestsLeft(staff, GetStatsByLvl(numGuests, staff.lvl));
            SetAutoPromoteNext(staff, 1f);
            
            int sec = GetStatsByLvl(restSec, staff.lvl);
            SetAutoPromoteCD(staff, ServerTimeSubManager.serverTimeUtc.AddSeconds(sec * 2));
        }

        public override void OnBuffUpdate(GameLogicContext context, long ownerInstanceId, float deltaTime)
        {
            foreach (var child in children)
            {
                child.OnBuffUpdate(context, ownerInstanceId, deltaTime);
            }
            
            // Promoter auto serve guests and auto promote mechanic can only be triggered after the user
            // has gone through the tutorial
            if (!context.game.IsTutorialCompleted("UnlockRecipe") && 
                !context.game.tutorialManager.IsTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId))
            {
                return;
            }

            var owner = context.game.GetUnitByInstanceId(ownerInstanceId);
            var staff = context.game.staffManager.Get(owner.templateId);
            
            // The batch path and the watch-ad path run before the further game-level tutorial
            // check below, which gates only passive attraction.
            OnBuffUpdateSkillAttractGuests(context, staff, deltaTime);
            
            OnBuffUpdateAutoPromote(context, staff, deltaTime);

            if (!context.game.IsTutorialCompleted(CoreGameSettings.GetSettings().lastBasicTutorialId))
            {
                return;
            }

            OnBuffUpdatePassiveAttractGuests(context, staff, deltaTime);
        }
        
        /// <summary>
        /// Advances the rest-cycle batch by one tick, refilling it through DoneResting when its
        /// cooldown has passed.
        /// </summary>
        private void OnBuffUpdateSkillAttractGuests(GameLogicContext context, Staff owner, float deltaTime)
        {
            if (!context.game.tutorialManager.IsTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId))
            {
                return;
            }

            // guestsLeft is read before the possible refill below. If it was zero, the return
            // after the refill leaves the freshly stored batch in place, and the first of those
            // guests comes on a later tick.
            int guestsLeft = GetAutoPromoteGuestsLeft(owner);
            int restSec = GetStatsByLvl(this.restSec, owner.lvl);
            
            if (GetAutoPromoteCD(owner) <= ServerTimeSubManager.serverTimeUtc)
            {
                DoneResting(context, context.game.GetUnitByTemplateId(owner.staffId).instanceId);
            }

            if (guestsLeft <= 0)
            {
                return;
            }

            // This is read after the refill, so a refilled batch starts from the one-second delay.
            float autoPromoteNext = GetAutoPromoteNext(owner);
            autoPromoteNext -= deltaTime;

            // While the queue is at maxGuestsInQueue, the timer keeps going below zero. The guest
            // is then queued on the first tick with room, and the timer resets to one second.
            // Example: a batch of 6 with room in the queue queues six guests about one second
            // apart.
            if (autoPromoteNext <= 0f &&
                context.ai.GetNumGuestsInQueue() < CoreGameSettings.GetSettings().maxGuestsInQueue)
            {
                guestsLeft--;
                
                context.ai.QueueGuest();
                autoPromoteNext = 1f;
            }

            // A spent batch waits restSec before the cooldown check above calls DoneResting.
            if (guestsLeft <= 0)
            {
                SetAutoPromoteCD(owner, ServerTimeSubManager.serverTimeUtc.AddSeconds(restSec));
            }

            SetAutoPromoteGuestsLeft(owner, guestsLeft);
            SetAutoPromoteNext(owner, autoPromoteNext);
        }

        /// <summary>
        /// Queues one guest when the passive timer has run out and the first child dispatcher's
        /// queue holds fewer than six units, then picks a new delay of 27 to 33 seconds.
        /// </summary>
        private void OnBuffUpdatePassiveAttractGuests(GameLogicContext context, Staff owner, float deltaTime)
        {
            if (!context.game.tutorialManager.IsTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId))
            {
                return;
            }

            // The timer counts down even while the queue is full. Once the delay has passed, a
            // guest is queued on the first tick the queue drops below six.
            secTillNextGuest -= deltaTime;

            // These casts need the AI core to be an AIDispatchCoreGame whose first queue-to-main
            // child is an AIDispatchQueue. Any other shape yields null and a
            // NullReferenceException.
            var aiDispatcher = context.ai.aiCoreGame as AIDispatchCoreGame;
            var childAiDispatcher = aiDispatcher.aiDispatcherQueueToMain.aiDispatcherChildren[0];
            var queueIds = (childAiDispatcher as AIDispatchQueue).unitIds;

            if (queueIds.Count >= 6)
            {
                return;
            }

            if (secTillNextGuest > 0f)
            {
                return;
            }

            context.ai.QueueGuest();
            secTillNextGuest = context.game.Random.Range(27f, 33f);
        }

        /// <summary>
        /// Drives a watch-ad run from three staff values: seconds left (active while above zero),
        /// time to the next Promote call, and the cooldown end. While a run is active, the unit
        /// stays in the dance state and Promote fires every half second. Once the cooldown has
        /// passed, the wait-for-click badge shows; otherwise the unit state is cleared.
        /// </summary>
        private void OnBuffUpdateAutoPromote(GameLogicContext context, Staff owner, float deltaTime)
        {
            var unit = context.game.GetUnitByTemplateId(owner.staffId);

            float leftSec = GetWatchAdAutoPromoteSecLeft(owner);
            float next = GetWatchAdAutoPromoteNext(owner);
            DateTimeOffset cdAt = GetWatchAdAutoPromoteCDUnix(owner);

            // newLeftSec is written back on every tick, so it keeps falling below zero while idle;
            // only its sign is checked.
            float newLeftSec = leftSec - deltaTime;
            next -= deltaTime;

            if (leftSec > 0f)
            {
                // We are currently auto promoting
                if (unit.unitState == null || !(unit.unitState is UnitStatePromoterDance))
                {
                    SkyDebug.LogWarning("[BuffPromoter] Setting Promoter Dance");
                    unit.SetUnitState(new UnitStatePromoterDance()
                    {
                        cdSecLeft = leftSec
                    });
                }

                ((UnitStatePromoterDance) unit.unitState).cdSecLeft = newLeftSec;
                
                // No Promote call is made on the tick the run ends.
                if (newLeftSec > 0f &&
                    next <= 0f)
                {
                    context.ai.GetSubController<PromoteSubController>().Promote(
                        CoreGameSettings.GetSettings().promoteAutoValue,
                        false);
                    //0.5 sec
                    next = 0.5f;
                }

                // Runs once, on the tick the remaining time crosses below zero. Example: with
                // watchAdNumSec at 60, StartAutoPromote set the cooldown to start + 210. At start
                // + 60 the clamp gives start + 90, so the next run is available 30 seconds after
                // this one ends.
                if (leftSec > 0f &&
                    newLeftSec < 0f)
                {
                    DateTimeOffset newCdAt = ServerTimeSubManager.serverTimeUtc.AddSeconds(MAX_WATCH_AD_CD_SEC);
                    //Set the new 30 sec cd time
                    if (newCdAt < cdAt)
                    {
                        cdAt = newCdAt;
                    }
                    unit.SetUnitState(null);
                
                    // Resets the game's promote set start time and count when the run ends.
                    context.game.SetPromoteSetStartAt(ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
                    context.game.SetPromoteSetTimes(0);
                }
            }
            else
            {
                //We are not auto promoting, check if we can show a badge that prompts user to click and ready to auto promote again
                if (cdAt <= ServerTimeSubManager.serverTimeUtc)
                {
                    // Any other state, including a leftover dance state, is replaced by the
                    // wait-for-click badge.
                    if (unit.unitState == null || !(unit.unitState is UnitStatePromoterWaitForClick))
                    {
                        SkyDebug.LogWarning("[BuffPromoter] Setting Promoter Wait for Click");
                        unit.SetUnitState(new UnitStatePromoterWaitForClick());
                    }

                    // isClicked is cleared before the event is raised, so each click raises the
                    // clicked view event once.
                    if (((UnitStatePromoterWaitForClick) unit.unitState).isClicked)
                    {
                        ((UnitStatePromoterWaitForClick) unit.unitState).isClicked = false;
                        SkyDebug.LogWarning("[BuffPromoter] Promoter Clicked");
                        context.view.ViewEventStaffPromoterAutoPromoteClicked?.Invoke(EventDataPool
                            .instance.GetViewEventStaffPromoterAutoPromoteClickedData());
                    }
                }
                else
                {
                    // During the cooldown, neither the badge nor the dance is shown.
                    if (unit.unitState != null)
                    {
                        SkyDebug.LogWarning("[BuffPromoter] Clear Unit State");
                        unit.SetUnitState(null);
                    }
                }
            }
            
            // All three values are written back on every path, including next, which keeps
            // counting down while idle.
            SetWatchAdAutoPromoteSecLeft(owner,newLeftSec);
            SetWatchAdAutoPromoteCDUnix(owner, cdAt);
            SetWatchAdAutoPromoteNext(owner, next);
        }

        /// <summary>
        /// Starts a watch-ad run only when the cooldown has passed and no run is active; otherwise
        /// it logs an error and changes nothing. The first Promote call comes 0.25 seconds in. The
        /// cooldown is first set to watchAdNumSec + 150 seconds from now and is shortened when the
        /// run ends.
        /// </summary>
        public void StartAutoPromote(CoreGame game, Staff owner)
        {
            DateTimeOffset cdAt = GetWatchAdAutoPromoteCDUnix(owner);
            if(cdAt > ServerTimeSubManager.serverTimeUtc)
            {
                SkyDebug.LogError($"[BuffPromoter].StartAutoPromote nextAutoPromoteAt: {cdAt} vs ServerTime: {ServerTimeSubManager.serverTimeUtc}");
                return;
            }

            float upt = GetWatchAdAutoPromoteSecLeft(owner);
            if (upt > 0f)
            {
                SkyDebug.LogError("[BuffPromoter].StartAutoPromote we are already auto promoting: " + upt);   
                return;
            }

            SetWatchAdAutoPromoteSecLeft(owner,watchAdNumSec);
            SetWatchAdAutoPromoteNext(owner, 0.25f);
            
            SetWatchAdAutoPromoteCDUnix(owner,
                ServerTimeSubManager.serverTimeUtc.AddSeconds(watchAdNumSec + 150));

            game.ModelEventPlayerUsedStaff?.Invoke(EventDataPool.instance.GetModelEventPlayerUsedStaff(owner.staffId));
        }

        /// <summary>
        /// Defaults to the level's full batch, so a staff with no stored count starts with guests
        /// to queue.
        /// </summary>
        private int GetAutoPromoteGuestsLeft(Staff owner)
        {
            return owner.GetDataValue("BuffPromoter.AutoPromoteGuestsLeft", GetStatsByLvl(numGuests, owner.lvl));
        }
        
        private void SetAutoPromoteGuestsLeft(Staff owner, int value)
        {
            owner.SetDataValue("BuffPromoter.AutoPromoteGuestsLeft", value);
        }

        private float GetAutoPromoteNext(Staff owner)
        {
            return owner.GetDataValue("BuffPromoter.AutoPromoteNextSec", 0f);
        }
        
        private void SetAutoPromoteNext(Staff owner, float value)
        {
            owner.SetDataValue("BuffPromoter.AutoPromoteNextSec", value);
        }
        
        /// <summary>
        /// The cooldown is stored as whole Unix seconds, so fractions of a second are dropped. The
        /// default of zero is the Unix epoch, which is earlier than server time, so the first tick
        /// calls DoneResting.
        /// </summary>
        private DateTimeOffset GetAutoPromoteCD(Staff owner)
        {
            return DateTimeOffset.FromUnixTimeSeconds(owner.GetDataValue("BuffPromoter.AutoPromoteCdUnix", 0L));
        }
        
        private void SetAutoPromoteCD(Staff owner, DateTimeOffset value)
        {
            owner.SetDataValue("BuffPromoter.AutoPromoteCdUnix", value.ToUnixTimeSeconds());
        }
        
        /// <summary>
        /// Defaults to -1, so a staff that has never started a run reads as inactive.
        /// </summary>
        public float GetWatchAdAutoPromoteSecLeft(Staff owner)
        {
            return owner.GetDataValue("BuffPromoter.WatchAdAutoPromoteSecLeft", -1f);
        }
        
        private void SetWatchAdAutoPromoteSecLeft(Staff owner, float value)
        {
            owner.SetDataValue("BuffPromoter.WatchAdAutoPromoteSecLeft", value);
        }
        
        private float GetWatchAdAutoPromoteNext(Staff owner)
        {
            return owner.GetDataValue("BuffPromoter.WatchAdAutoPromoteNextSec", 0f);
        }
        
        private void SetWatchAdAutoPromoteNext(Staff owner, float value)
        {
            owner.SetDataValue("BuffPromoter.WatchAdAutoPromoteNextSec", value);
        }
        
        /// <summary>
        /// Defaults to the Unix epoch, so the wait-for-click badge can show before any run has
        /// happened.
        /// </summary>
        public DateTimeOffset GetWatchAdAutoPromoteCDUnix(Staff owner)
        {
            return DateTimeOffset.FromUnixTimeSeconds(owner.GetDataValue("BuffPromoter.WatchAdAutoPromoteCDUnix", 0L));
        }
        
        private void SetWatchAdAutoPromoteCDUnix(Staff owner, DateTimeOffset value)
        {
            owner.SetDataValue("BuffPromoter.WatchAdAutoPromoteCDUnix", value.ToUnixTimeSeconds());
        }
    }
}
