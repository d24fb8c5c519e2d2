/*
 * Drives an accountant staff unit that alternates between picking up coin and paid-gem items
 * across rooms and resting in the bakery room. OnBuffUpdate runs each tick. After a start-up
 * delay, it refills the pickup quota through DoneResting once the stored cooldown time has passed.
 * It then runs the pickup routine while quota remains and the rest routine otherwise. The quota
 * and cooldown are kept in the Staff record's data values, while movement state, target room,
 * wander counts and last pickup time exist only in this instance's fields.
 */
using System.Collections.Generic;
using UnityEngine;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using Miraren.Numeric;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffAccountant : BuffStaffWithRest
    {
        /// <summary>
        /// Counted down by OnBuffUpdate, so no logic runs until about 3.5 seconds after this object
        /// is created.
        /// </summary>
        private float initialStartUpSec = 3.5f;

        /// <summary>
        /// Holds "Rest" or "Pickup"; it starts null, so whichever routine runs first does its setup
        /// on entry.
        /// </summary>
        private string state;
        private string curTargetRoomId;
        private int numPickupWanders;
        private int targetPickupWanders;
        /// <summary>
        /// Time.time of the last pickup, used for the 1.85-second spacing between pickups; it lives
        /// only in this field.
        /// </summary>
        private float lastPickUpAt;

        public int[] pickUpTimes =
        {
            6, 6, 6, 
            7, 7, 7, 
            8, 8, 8, 
            9, 9, 9, 
            10, 10, 10, 10, 
            11, 11, 11, 11, 
            12
        };
        public int[] restSec = InitSkillStats(300, -5);
        public int watchAdNumSec;
        
        public BuffAccountant()
        {
            watchAdNumSec = CoreGameSettings.GetSettings().watchAdAutoPromoteSec;
            des = I2.Loc.ScriptLocalization.Staff_Accountant.BuffDes;
            desKeyToNames = InitAbilityDesKeyNames("_X1", nameof(pickUpTimes), "_Y1", nameof(restSec));
        }

        /// <summary>
        /// Refills the stored pickup quota and sets the cooldown to twice the rest time from now.
        /// If the quota runs out sooner, OnBuffUpdatePickUp overwrites the cooldown with one rest
        /// time from that moment. If not, OnBuffUpdate calls this again when the doubled cooldown
        /// expires, refilling the quota whatever was left.
        /// </summary>
        public override void DoneResting(GameLogicContext context, long ownerInstanceId)
        {
            var game = context.game;
            var unit = game.GetUnitByInstanceId(ownerInstanceId);
            var staff = game.staffManager.Get(unit.templateId);

            int numItemsLeft = GetNumItemsToPickup(game, staff.lvl);
            SetPickUpLeft(staff, numItemsLeft);

            float restSec = GetRestSec(game, staff.lvl);
            SetPickUpCD(staff, ServerTimeSubManager.serverTimeUtc.AddSeconds(restSec*2));
        }

        /// <summary>
        /// The level's restSec entry times one plus the summed EQUIP_UPGRADE_CD staff bonus; an
        /// entry of 300 with a bonus total of 0.2 gives 360 seconds.
        /// </summary>
        private float GetRestSec(CoreGame game, int ownerLvl)
        {
            int data = GetStatsByLvl(restSec, ownerLvl);
            var staffBonus = game.CountStaffBonus(StaffUnitData.ACCOUNTANT_ID, SpecType.EQUIP_UPGRADE_CD) + SkyNum.One;
            return (float)(data * staffBonus);
        }

        /// <summary>
        /// The level's pickUpTimes entry times one plus the ACCOUNTANT_NUM_ITEMS_PICK_UP bonus,
        /// rounded; an entry of 6 with a bonus total of 0.5 gives 9.
        /// </summary>
        private int GetNumItemsToPickup(CoreGame game, int ownerLvl)
        {
            int data = GetStatsByLvl(pickUpTimes, ownerLvl);
            var staffBonus = game.CountStaffBonus(StaffUnitData.ACCOUNTANT_ID, SpecType.ACCOUNTANT_NUM_ITEMS_PICK_UP) + SkyNum.One;
            return (data * staffBonus).RoundToInt();
        }

        /// <summary>
        /// Only an epic accountant skin has an effect: it calls DoneResting at once, refilling the
        /// quota and restarting the cooldown.
        /// </summary>
        public override void OnBuffUnlockSkin(GameLogicContext context, long unitInstanceId, string skinId)
        {
            var skin = SkinData.GetSkinDataById(skinId);
            if (skin == null) return;
            if (skin.staffTemplateId != StaffUnitData.ACCOUNTANT_ID) return;
            if (skin.rarity != SkinData.Rarity.Epic) return;

            var game = context.game;
            var unit = game.GetUnitByInstanceId(unitInstanceId);
            var staff = game.staffManager.Get(unit.templateId);

            DoneResting(context, unit.instanceId);
        }

        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            initialStartUpSec -= deltaTime;
            if (initialStartUpSec > 0) return;

            var game = context.game;
            var unit = game.GetUnitByInstanceId(unitInstanceId);
            var staff = game.staffManager.Get(unit.templateId);

            // The stored cooldown defaults to Unix time 0, so a staff with no saved value calls
            // DoneResting on the first update after start-up.
            var nextPickUpAt = GetPickUpCD(staff);
            if (nextPickUpAt <= ServerTimeSubManager.serverTimeUtc)
            {
                DoneResting(context, unitInstanceId);
            }

            int pickUpItemsLeft = GetPickUpLeft(game, staff);
            var aiUnit = context.ai.GetAIUnit(unit.instanceId);
            if(((AIDispatchStaff)context.ai.aiStaff).IsInitComplete(aiUnit) == false) return;

            if (pickUpItemsLeft > 0)
            {
                OnBuffUpdatePickUp(context, deltaTime, unit, aiUnit);
                return;
            }

            OnBuffUpdateRest(context, deltaTime, unit, aiUnit);
        }

        /// <summary>
        /// Walks the unit to random eligible nodes of the bakery room's wander dispatcher, pausing
        /// 8 to 12 seconds at each. Entering the state clears queued actions. After that, a new
        /// move-and-wait pair is queued only once the current actions have completed.
        /// </summary>
        private void OnBuffUpdateRest(GameLogicContext context, float deltaTime, Unit staffUnit, AIUnit staffAiUnit)
        {
            var settings = CoreGameSettings.GetSettings();
            var bakeryRoomId = settings.bakeryRoomId;

            if (state != "Rest")
            {
                curTargetRoomId = bakeryRoomId;
                staffAiUnit.ClearAiAction();
                state = "Rest";
            }

            var aiDispatchCoreGame = context.ai.aiCoreGame as AIDispatchCoreGame;
            var restAiDispatchWander = GetAIDispatchWanderByRoomTemplateId(aiDispatchCoreGame, bakeryRoomId);

            if (staffAiUnit.GetNumAIActions() > 0 && staffAiUnit.IsActionsCompleted() == false) return;
            staffAiUnit.ClearAiAction();

            var randomNode = restAiDispatchWander.GetRandomEligibleNode(context.view, context.game);
            var roomsSubView = context.view.GetSubView<RoomsSubView>();
            var roomView = roomsSubView?.GetRoomViewByUnit(staffUnit);
            staffAiUnit.AddAiAction(restAiDispatchWander.GenerateMoveActions(roomView.RoomToWorldPosition(staffUnit.pos), (Vector2)(Vector3)randomNode.position, staffUnit.GetMoveSpeed(), context.view));


            staffAiUnit.AddAiAction(new AIActionWait(context.game.Random.Range(8f, 12f)));
        }

        private void OnBuffUpdatePickUp(GameLogicContext context, float deltaTime, Unit staffUnit, AIUnit staffAiUnit)
        {
            const float PICKUP_PER_TICK_CD_SEC = 1.85f;

            // A new room is chosen on entering the state or after targetPickupWanders cycles in
            // the current one; the new target is drawn from Range(4, 8).
            if (state != "Pickup" || numPickupWanders >= targetPickupWanders)
            {
                curTargetRoomId = SelectRandomPickupRoom(context);
                numPickupWanders = 0;
                targetPickupWanders = context.game.Random.Range(4, 8);
                state = "Pickup";
                staffAiUnit.ClearAiAction();
            }

            if (staffAiUnit.GetNumAIActions() > 0 == false || staffAiUnit.IsActionsCompleted())
            {
                // Counts the batch that just completed; right after a clear the list is empty, so
                // nothing is counted.
                if (staffAiUnit.GetNumAIActions() > 0) numPickupWanders++;

                var aiDispatchCoreGame = context.ai.aiCoreGame as AIDispatchCoreGame;
                var aiDispatchWander = GetAIDispatchWanderByRoomTemplateId(aiDispatchCoreGame, curTargetRoomId);
                var randomNode = aiDispatchWander.GetRandomEligibleNode(context.view, context.game);

                var roomsSubView = context.view.GetSubView<RoomsSubView>();
                var roomView = roomsSubView?.GetRoomViewByUnit(staffUnit);
                
                // Walking speed is scaled by one plus the ACCOUNTANT_PICK_UP_MOVEMENT bonus, so a
                // total of 0.25 walks 1.25 times as fast.
                var accountantBonus = context.game.CountStaffBonus(StaffUnitData.ACCOUNTANT_ID, SpecType.ACCOUNTANT_PICK_UP_MOVEMENT) + SkyNum.One;
                staffAiUnit.AddAiAction(aiDispatchWander.GenerateMoveActions(roomView.RoomToWorldPosition(staffUnit.pos), (Vector2)(Vector3)randomNode.position, (float)(staffUnit.GetMoveSpeed() * accountantBonus), context.view));


                staffAiUnit.AddAiAction(new AIActionWait(context.game.Random.Range(4f, 6f)));
            }

            var curA = staffAiUnit.GetCurAction() as AIActionWait;
            if (curA == null) return;
            if(Time.time - lastPickUpAt < PICKUP_PER_TICK_CD_SEC) return;

            var roomItems = context.game.itemsManager.GetItemsByRoomId(curTargetRoomId);
            var itemToPickUp = GetRandomItemToPickup(context.game.Random, roomItems);
            if (itemToPickUp == null)
            {
                // With no coin or paid-gem item left in the room, the target is capped at 3 cycles
                // so the unit leaves sooner. A target of 6 with 2 cycles done becomes 3, leaving
                // one more cycle before a new room is picked.
                targetPickupWanders = Mathf.Min(3, targetPickupWanders);
                return;
            }

            ViewEventItemPressedAIHandler.PickUpItem(itemToPickUp, context);
            lastPickUpAt = Time.time;

            var staff = context.game.staffManager.Get(staffUnit.templateId);
            SetPickUpLeft(staff, GetPickUpLeft(context.game, staff) - 1);

            //if this is the last pickup we should do, initialize rest time by timestamp
            if (GetPickUpLeft(context.game, staff) <= 0)
            {
                float restSec = GetRestSec(context.game, staff.lvl);
                SetPickUpCD(staff, ServerTimeSubManager.serverTimeUtc.AddSeconds(restSec));
            }

        }

        /// <summary>
        /// Weighted roll over unlocked rooms. A room weighs 4 with six or more pickup groups, 2
        /// with three to five, 1 with one or two, and the Percent(10) base otherwise. A draw from
        /// zero to the total is reduced by each weight in order, and the first room that brings it
        /// to zero or below wins. With weights 4 and 1 and a draw of 4.5, the second room is
        /// returned.
        /// </summary>
        private string SelectRandomPickupRoom(GameLogicContext context)
        {
            var unlockedRoomIds = context.game.GetUnlockedRoomIds();
            var availableItemCounts = new List<SkyNum>();
            var availableItemTotal = SkyNum.Zero;

            for (int i = 0; i < unlockedRoomIds.Count; i++)
            {
                var count = SkyNumUtil.Percent(10);
                var roomItems = context.game.itemsManager.GetItemsByRoomId(unlockedRoomIds[i]);
                var numPickItemsGroups = CountGroupsOfPickupItems(roomItems);
                if (numPickItemsGroups >= 6) count = 4;
                else if (numPickItemsGroups >= 3) count = 2;
                else if(numPickItemsGroups >= 1) count = 1;

                availableItemTotal+= count;
                availableItemCounts.Add(count);
            }

            var targetVal = context.game.Random.Range(SkyNum.Zero, availableItemTotal);
            for (int i = 0; i < unlockedRoomIds.Count; i++)
            {
                if (availableItemCounts[i] <= SkyNum.Zero) continue;
                targetVal -= availableItemCounts[i];
                if (targetVal <= SkyNum.Zero) return unlockedRoomIds[i];
            }

            // Reached when no room was returned, for example when there are no unlocked rooms.
            var settings = CoreGameSettings.GetSettings();
            return settings.bakeryRoomId;
        }

        /// <summary>
        /// Counts coin and paid-gem items, treating items that share a non-empty groupId as one,
        /// while ungrouped items count singly. Three grouped coins plus one ungrouped gem give 2.
        /// </summary>
        private int CountGroupsOfPickupItems(List<Item> items)
        {
            int count = 0;
            var idsSeen = new HashSet<string>();

            foreach (var item in items)
            {
                if (!string.IsNullOrEmpty(item.groupId) && idsSeen.Contains(item.groupId)) continue;
                if (item.reward?.specType != SpecType.COIN && item.reward?.specType != SpecType.GEM_PAID) continue;

                count++;
                if(!string.IsNullOrEmpty(item.groupId)) idsSeen.Add(item.groupId);
            }

            return count;
        }

        /// <summary>
        /// Uniform choice among coin and paid-gem items. A draw from zero to their count is reduced
        /// by one per eligible item, and the item that takes it to zero or below is returned. With
        /// three eligible items and a draw of 1.4, the second is chosen. It returns null when none
        /// is eligible.
        /// </summary>
        private Item GetRandomItemToPickup(RandomUtil.Generator random, List<Item> items)
        {
            var count = SkyNum.Zero;
            for (int i = 0; i < items.Count; i++)
            {
                if(items[i].reward?.specType != SpecType.COIN && items[i].reward?.specType != SpecType.GEM_PAID) continue;
                count += SkyNum.One;
            }

            var targetVal = random.Range(SkyNum.Zero, count);
            for (int i = 0; i < items.Count; i++)
            {
                if(items[i].reward?.specType != SpecType.COIN && items[i].reward?.specType != SpecType.GEM_PAID) continue;
                targetVal -= SkyNum.One;
                if (targetVal <= SkyNum.Zero) return items[i];
            }

            return null;
        }

        /// <summary>
        /// Stored under a fixed key in the staff's data; when absent, it reads as a full quota
        /// freshly computed for the current level.
        /// </summary>
        private int GetPickUpLeft(CoreGame game, Staff owner)
        {
            return owner.GetDataValue("BuffAccountant.PickUpLeft", GetNumItemsToPickup(game, owner.lvl));
        }
        private void SetPickUpLeft(Staff owner,int value)
        {
            owner.SetDataValue("BuffAccountant.PickUpLeft", value);
        }
        private System.DateTimeOffset GetPickUpCD(Staff owner)
        {
            return System.DateTimeOffset.FromUnixTimeSeconds(owner.GetDataValue("BuffAccountant.PickUpCDUnix", 0L));
        }
        private void SetPickUpCD(Staff owner, System.DateTimeOffset value)
        {
            owner.SetDataValue("BuffAccountant.PickUpCDUnix", value.ToUnixTimeSeconds());
        }
    }
}
