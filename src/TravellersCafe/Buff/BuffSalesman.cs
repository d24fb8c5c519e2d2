/*
 * Runs a bakery salesman staff member who alternates between resting and rounds of flour tips at
 * kiosk pickups, and moves it around the bakery room. OnBuffUpdate calls DoneResting whenever the
 * saved cooldown has passed, which rolls a new boost count and sets a cooldown of twice the rest
 * time. OnBuffPay spends one boost per qualifying kiosk payment and pays a level-based flour tip;
 * when boosts run out it sets the cooldown to one rest time. OnBuffUpdate then tells the inherited
 * mover logic whether the salesman is working, and the override hooks pick its wander points and
 * idle times.
 */
using System.Collections.Generic;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffSalesman : BuffStaffWithRest
    {
        private const string KEY_BOOST_LEFT = "BuffSalesman.boostLeft";
        private const string KEY_CD_UNIX = "BuffSalesman.cdUnix";

        /// <summary>
        /// Per-placement Time.time of the last tip, held in memory for the 3 second throttle.
        /// </summary>
        private Dictionary<string, float> lastTipAt = new Dictionary<string, float>();

        private const string PLACEMENT_WANDER_KIOSK0 = "BakerySalesmanWanderKiosk0";
        private const string PLACEMENT_WANDER_KIOSK1 = "BakerySalesmanWanderKiosk1";
        private const string PLACEMENT_WANDER = "BakerySalesmanWander";
        private string state; 
        public int[] flourAmount;
        public int minGuests = 3;
        public int maxGuests = 5;
        public int[] restSec;
        public BuffSalesman()
        {
            des = I2.Loc.ScriptLocalization.Staff_Salesman.BuffDes;
            desKeyToNames = InitAbilityDesKeyNames("_Y1", "minGuests", "_Y2", "maxGuests", "_X1", "flourAmount", "_X2", "restSec");

            flourAmount = new int[CoreGameSettings.GetSettings().maxUnitLvl];
            restSec = new int[CoreGameSettings.GetSettings().maxUnitLvl];
            for (var i = 0; i < this.flourAmount.Length; i++)
            {
                // Integer division raises flour every other level, giving 5, 6, 6, 7 for indices 0
                // to 3, and cuts rest time by 2 seconds every two levels, giving 180, 180, 178,
                // 178.
                this.flourAmount[i] = 5 + ((i + 1) / 2) ;
                this.restSec[i] = 180 - ((i / 2) * 2);

            }
        }


        public override void DoneResting(GameLogicContext context, long ownerInstanceId)
        {
            var unit = context.game.GetUnitByInstanceId(ownerInstanceId);
            var staff = context.game.staffManager.Get(unit.templateId);

            var g = context.game.Random.Range(minGuests, maxGuests + 1);
            staff.SetDataValue(KEY_BOOST_LEFT, g);
            // Unlike the musician, OnBuffUpdate checks this cooldown even while boosts remain, so
            // boosts still unspent after twice the rest time are replaced by a fresh roll.
            staff.SetDataValue(KEY_CD_UNIX, ServerTimeSubManager.serverTimeUtc.AddSeconds(GetResSec(staff.lvl)*2).ToUnixTimeSeconds());
        }

        bool IsKioskPlacement(string placementId)
        {
            if (string.IsNullOrEmpty(placementId)) return false;
            return placementId.StartsWith("BakeryKioskPickup");
        }

        /// <summary>
        /// Maps a 1-based staff level to index level - 1 and throws for levels below 1 or past the
        /// array's end, that is above maxUnitLvl.
        /// </summary>
        int GetResSec(int staffLvl)
        {
            var lvlIdx = staffLvl - 1;
            if (lvlIdx < 0)
            {
                throw new UnityEngine.UnityException("[BuffSalesman]Expected StaffLvl to be >= 1");
            }
            if (lvlIdx >= this.restSec.Length)
            {
                throw new UnityEngine.UnityException("[BuffSalesman]StaffLvl too high" + staffLvl);
            }
            return this.restSec[lvlIdx];
        }


       int GetFlourAmt(int staffLvl)
        {
            var lvlIdx = staffLvl - 1;
            if (lvlIdx < 0)
            {
                throw new UnityEngine.UnityException("[BuffSalesman]Expected StaffLvl to be >= 1");
            }
            if (lvlIdx >= this.restSec.Length)
            {
                throw new UnityEngine.UnityException("[BuffSalesman]StaffLvl too high" + staffLvl);
            }
            return this.flourAmount[lvlIdx];
        }


        public override void OnBuffPay(GameLogicContext context, long ownerInstanceId, Unit payer,string placementPointId, List<Item> items)
        {
            var unit = context.game.GetUnitByInstanceId(ownerInstanceId);
            var staff = context.game.staffManager.Get(unit.templateId);

            var boostLeft = staff.GetDataValue(KEY_BOOST_LEFT, 0);
            if (boostLeft <= 0)
            {
                //Normal
                return;
            }

            if (items == null || items.Count <= 0) return;
            
            //Need a cooldown for each kiosk point, max 1 tips per 3 seconds
            if (((ushort)items[0].prop & (ushort)Item.ItemProperty.CanServe) <= 0)
            {
                return;
            }
            
            if (!IsKioskPlacement(placementPointId))
            {
                return;
            }

            // A pay less than 3 seconds after the last tip at the same kiosk is skipped without
            // spending a boost; exactly 3 seconds is allowed.
            if (lastTipAt.ContainsKey(placementPointId) && Time.time - lastTipAt[placementPointId] < 3f)
            {
                return;
            }

            boostLeft--;
            staff.SetDataValue(KEY_BOOST_LEFT, boostLeft);
            if (boostLeft <= 0)
            {
                staff.SetDataValue(KEY_CD_UNIX, ServerTimeSubManager.serverTimeUtc.AddSeconds(GetResSec(staff.lvl)).ToUnixTimeSeconds());
            }
            // The tip is one flour chest sized by level, 5 at level 1 and 6 at level 2, whatever
            // the paid items were.
            LootData.Chest[] reward = new LootData.Chest[] { LootData.Chest.ChestIngredientFlour(GetFlourAmt(staff.lvl))};

            AIUtil.Pay(context, payer, "BakerySalesmanPickup", reward, "SalesmanTips", Item.ItemProperty.ItemPile);
            if (!lastTipAt.ContainsKey(placementPointId))
            {
                lastTipAt.Add(placementPointId, 0);
            }
            lastTipAt[placementPointId] = Time.time;
        }

        /// <summary>
        /// Collects wander points for kiosk dispatchers that currently hold units, falls back to
        /// the general wander point when none do, and picks one with the game's Random.
        /// </summary>
        protected override string GetMoverWorkingWanderPoint(GameLogicContext context)
        {
            var ids = new List<string>();
            var dispatchCoreGame = context.ai.aiCoreGame as AI.AIDispatchCoreGame;
            for (var i = 0; i < dispatchCoreGame.aiDispatchKiosk.aiDispatcherChildren.Length; i++)
            {
                if (dispatchCoreGame.aiDispatchKiosk.aiDispatcherChildren[i].unitIds.Count >
                    0)
                {
                    // Only dispatcher indices 0 and 1 have a wander point; later children add
                    // nothing.
                    if (i == 0) ids.Add(PLACEMENT_WANDER_KIOSK0);
                    if (i == 1) ids.Add(PLACEMENT_WANDER_KIOSK1);
                }
            }
            if (ids.Count <= 0) ids.Add(PLACEMENT_WANDER);
            return ids[context.game.Random.Range(0, ids.Count)];
        }

        /// <summary>
        /// The salesman faces its target only at kiosk points, not at the general wander point.
        /// </summary>
        protected override bool IsMoverWorkingFaceWanderPoint(GameLogicContext context, string wanderPlacementId)
        {
            return wanderPlacementId != PLACEMENT_WANDER;
        }

        /// <summary>
        /// Rest idles last 4 to 6 seconds and work idles 3 to 5, drawn from UnityEngine.Random
        /// rather than the game's Random.
        /// </summary>
        protected override float GetMoverRestIdleSec(GameLogicContext context)
        {
            return UnityEngine.Random.Range(4f, 6f);
        }

        protected override float GetMoverWorkIdleSec(GameLogicContext context)
        {
            return UnityEngine.Random.Range(3f, 5f);
        }

        public override void OnBuffUpdate(GameLogicContext context, long ownerInstanceId, float deltaTime)
        {
            var unit = context.game.GetUnitByInstanceId(ownerInstanceId);
            var staff = context.game.staffManager.Get(unit.templateId);

            var coolDownUnixTime = staff.GetDataValue(KEY_CD_UNIX, 0L);
            var coolDownTime = System.DateTimeOffset.FromUnixTimeSeconds(coolDownUnixTime);
            // A missing key reads as 0, the epoch, so the first update starts a round.
            if (coolDownTime <= ServerTimeSubManager.serverTimeUtc)
            {
                //Do enter
                DoneResting(context, ownerInstanceId);
            }

            var aiUnit = context.ai.GetAIUnit(unit.instanceId);
			
            // Boosts are read after any DoneResting call, so the tick that starts a round already
            // counts as working.
            var boostLeft = staff.GetDataValue(KEY_BOOST_LEFT, 0);
            // Working also covers the last 5 seconds before the cooldown ends, so the mover can
            // head back just before the next round; coolDownTime is the value read before any
            // DoneResting call.
            bool isWorking = boostLeft > 0 || (coolDownTime > ServerTimeSubManager.serverTimeUtc && (coolDownTime - ServerTimeSubManager.serverTimeUtc).TotalSeconds <= 5);
            
            OnBuffUpdateMover(CoreGameSettings.GetSettings().bakeryRoomId, context, deltaTime, unit, aiUnit, isWorking);

        }
    }
}
