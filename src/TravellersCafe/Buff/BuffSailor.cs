/*
 * Pays flour tips to customers paying at boat pickup points while a sailor staff has boosts left,
 * and drives the sailor's movement in the bakery room. DoneResting refills the boosts with a
 * random count whenever the stored cooldown has passed. Using the last boost sets a shorter
 * cooldown of one rest period. The boost count and cooldown live as data values on the Staff
 * record, while the per-placement tip throttle is kept in memory on this buff.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;
using Miraren.BattlePop.GameStateManagement;
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffSailor : BuffStaffWithRest
    {
        public int[] flourAmount;
        public int[] restSec;

        public int minGuests = 4;
        public int maxGuests = 5;
        private const string KEY_BOOST_LEFT = "BuffSailor.boostLeft";
        private const string KEY_CD_UNIX = "BuffSailor.cdUnix";
        private Dictionary<string, float> lastTipAt = new Dictionary<string, float>();
        private string state;
        private const string PLACEMENT_WANDER = "BakerySailorWander";

        public BuffSailor()
        {
            des = ScriptLocalization.Staff_Sailor.BuffDes;
            desKeyToNames = InitAbilityDesKeyNames(new object[]
            {
                "_Y1", "minGuests", "_Y2", "maxGuests", "_X1", "flourAmount", "_X2", "restSec", 
            });

            // Per-level tables, indexed by level minus one and sized to the maximum unit level.
            flourAmount = new int[CoreGameSettings.GetSettings().maxUnitLvl];
            restSec = new int[CoreGameSettings.GetSettings().maxUnitLvl];
            
            for(int i = 0; i < flourAmount.Length; ++i)
            {
                // Integer division makes both values step every two levels. For indexes 0 to 4,
                // flour is 10, 11, 11, 12, 12 and rest is 300, 300, 298, 298, 296.
                flourAmount[i] = 10 + (i + 1)/2;
                restSec[i] = 300 - ((i/2) * 2);
            }
        }

        /// <summary>
        /// Replaces the boost count rather than adding to it, and sets the cooldown to twice the
        /// rest time, so OnBuffUpdate refills an unused set after that long. With the defaults of 4
        /// and 5 the draw is Range(4, 6).
        /// </summary>
        public override void DoneResting(GameLogicContext context, long ownerInstanceId)
        {
            var owner = context.game.GetUnitByInstanceId(ownerInstanceId);
            var staff = context.game.staffManager.Get(owner.templateId);
            var nGuests = context.game.Random.Range(minGuests, maxGuests + 1);
            
            staff.SetDataValue(KEY_BOOST_LEFT, nGuests);
            staff.SetDataValue(KEY_CD_UNIX, ServerTimeSubManager.serverTimeUtc.AddSeconds(GetResSec(staff.lvl) * 2).ToUnixTimeSeconds());
        }

        private bool IsBoatPlacement(string placementId)
        {
            if (string.IsNullOrEmpty(placementId)) return false;
            return placementId.StartsWith("BakeryBoatPickup");
        }

        /// <summary>
        /// Maps a staff level to its rest seconds: level 1 reads index 0, and levels outside the
        /// table throw a UnityException.
        /// </summary>
        private int GetResSec(int staffLvl)
        {
            var index = staffLvl - 1;
            if (index < 0) throw new UnityException("[BuffSailor]Expected StaffLvl to be >= 1");
            if (index >= restSec.Length) throw new UnityException( "[BuffSailor]StaffLvl too high" + staffLvl);
            return restSec[index];
        }
        
        private int GetFlourAmt(int staffLvl)
        {
            var index = staffLvl - 1;
            if (index < 0) throw new UnityException("[BuffSailor]Expected StaffLvl to be >= 1");
            if (index >= restSec.Length) throw new UnityException( "[BuffSailor]StaffLvl too high" + staffLvl);
            return flourAmount[index];
        }

        public override void OnBuffPay(GameLogicContext context, long ownerInstanceId, Unit payer,
            string placementPointId, List<Item> items)
        {
            var owner = context.game.GetUnitByInstanceId(ownerInstanceId);
            var staff = context.game.staffManager.Get(owner.templateId);
            var boostLeft = staff.GetDataValue(KEY_BOOST_LEFT, 0);

            // Each guard returns without paying a tip or spending a boost.
            if (boostLeft <= 0) return;
            if (items == null || items.Count <= 0 || (items[0].prop & Item.ItemProperty.Favorite) < 0) return;
            if (!IsBoatPlacement(placementPointId)) return;

            // Limits tips to one every 3 seconds of Unity time per placement point; the dictionary
            // lives on this buff instance.
            if (lastTipAt.ContainsKey(placementPointId) && Time.time - lastTipAt[placementPointId] < 3f) return;

            boostLeft--;
            staff.SetDataValue(KEY_BOOST_LEFT, boostLeft);
            
            // The last boost starts a cooldown of one rest period, half the length DoneResting
            // sets.
            if (boostLeft <= 0)
            {
                staff.SetDataValue(KEY_CD_UNIX, ServerTimeSubManager.serverTimeUtc.AddSeconds(GetResSec(staff.lvl)).ToUnixTimeSeconds());
            }

            // The tip is paid even on the boost that empties the set, as a flour chest sized by
            // the staff level.
            var rewards = new[] {LootData.Chest.ChestIngredientFlour(GetFlourAmt(staff.lvl))};
            AIUtil.Pay(context, payer, "BakerySailorPickup", rewards, "SailorTips", Item.ItemProperty.Special);
            
            if (!lastTipAt.ContainsKey(placementPointId)) lastTipAt.Add(placementPointId, 0f);
            lastTipAt[placementPointId] = Time.time;
        }

        public override void OnBuffUpdate(GameLogicContext context, long ownerInstanceId, float deltaTime)
        {
            var owner = context.game.GetUnitByInstanceId(ownerInstanceId);
            var staff = context.game.staffManager.Get(owner.templateId);  
            var unixTime = staff.GetDataValue(KEY_CD_UNIX, 0L);
            var cd = DateTimeOffset.FromUnixTimeSeconds(unixTime);

            // An expired cooldown refills the boosts before boostLeft is read below, so the mover
            // sees the new count on the same tick.
            if (cd <= ServerTimeSubManager.serverTimeUtc)
            {
                DoneResting(context, ownerInstanceId);                
            }

            var aiU = context.ai.GetAIUnit(owner.instanceId);
            var boostLeft = staff.GetDataValue(KEY_BOOST_LEFT, 0);
            // The sailor moves as working while boosts remain or while the cooldown ends within 5
            // seconds. With 4 seconds left, it already heads to work before the refill.
            OnBuffUpdateMover(CoreGameSettings.GetSettings().bakeryRoomId, context, deltaTime, owner, aiU, 
                boostLeft > 0 || (cd > ServerTimeSubManager.serverTimeUtc && ((cd - ServerTimeSubManager.serverTimeUtc).TotalSeconds <= 5)) );
        }

        protected override string GetMoverWorkingWanderPoint(GameLogicContext context)
        {
            return BuffSailor.PLACEMENT_WANDER;
        }
        
        protected override bool IsMoverWorkingFaceWanderPoint(GameLogicContext context, string wanderPlacementId)
        {
            return false;
        }
        
        /// <summary>
        /// Idle times come from UnityEngine.Random, not the game's Random used for the boost draw.
        /// </summary>
        protected override float GetMoverRestIdleSec(GameLogicContext context)
        {
            return UnityEngine.Random.Range(8f, 10f);
        }
        
        protected override float GetMoverWorkIdleSec(GameLogicContext context)
        {
            return UnityEngine.Random.Range(6f, 8f);
        }
    }
}
