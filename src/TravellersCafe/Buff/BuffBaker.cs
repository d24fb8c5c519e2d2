/*
 * Gives the baker staff a chance to add bonus hearts when bread is baked. A miss streak is kept on
 * the Staff record, and each miss raises the next chance. The baker's walking in the bakery is
 * handled by passing the bakery room to OnBuffUpdateMover, with this class supplying the wander
 * point, facing choice and idle times.
 */
using System;
using I2.Loc;
using Pathfinding;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffBaker : Buff
    {
        public int chance = 15;
        /// <summary>
        /// Base chance per roll. The cast makes this a SkyNum division, so the value is 0.0322
        /// rather than integer 0.
        /// </summary>
        public SkyNum actualChanceMul = 322 / (SkyNum) 10000;
        public int[] bonusHearts;
        
        private const string KEY_MISS_STREAK = "BuffBaker.MissStreak";

        private const string WANDER_PLACEMENT = "BakeryBakerWander";

        public BuffBaker()
        {
            this.des = ScriptLocalization.Staff_Baker.BuffDes;
            this.desKeyToNames = this.InitAbilityDesKeyNames(new object[]
            {
                "_X1", "chance", DynamicTooltip.ValueMode.Percent, "_Y1", "bonusHearts",
            });
            
            // The entry at index i holds i+1 hearts, and the array length follows the settings'
            // max unit level.
            this.bonusHearts = new int[CoreGameSettings.GetSettings().maxUnitLvl]; 
            for (int i = 0; i < bonusHearts.Length; i++)
            {
                this.bonusHearts[i] = (1 + i);
            }
        }

        public override int OnBuffBakeGetBonus(GameLogicContext context, long unitInstanceId, string breadId, int curBonus)
        {
            Unit ownerUnit = context.game.GetUnitByInstanceId(unitInstanceId);
            Staff staffOwner = context.game.staffManager.Get(ownerUnit.templateId);
            int missStreak = staffOwner.GetDataValue(KEY_MISS_STREAK, 0);
            // The chance is (1 + 0.0322)^(misses + 1) - 1, capped at 1. With 0 misses it is 3.22%,
            // with 1 miss about 6.54%, and with 9 misses about 37.3%.
            SkyNum finalChanceToAdd =  SkyNumUtil.Pow(1 + this.actualChanceMul, (SkyNum) missStreak + 1) - 1;
            finalChanceToAdd = SkyNumUtil.Min(finalChanceToAdd, 1);

            SkyNum random = context.game.Random.Range(SkyNum.Zero, SkyNum.One);
            // A hit adds the level's hearts and clears the streak. A miss only grows the streak
            // and returns curBonus unchanged.
            if (random <= finalChanceToAdd)
            {
                curBonus += GetStatsByLvl(this.bonusHearts, staffOwner.lvl);
                staffOwner.SetDataValue(KEY_MISS_STREAK, 0);
            }
            else
            {
                staffOwner.SetDataValue(KEY_MISS_STREAK, missStreak+1);
            }
            return curBonus;
        }

        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            base.OnBuffUpdate(context, unitInstanceId, deltaTime);
            Unit staffUnit = context.game.GetUnitByInstanceId(unitInstanceId);
            AIUnit staffAiUnit = context.ai.GetAIUnit(unitInstanceId);
            OnBuffUpdateMover(CoreGameSettings.GetSettings().bakeryRoomId, context, deltaTime, staffUnit, staffAiUnit, true);
        }
        
        protected override string GetMoverWorkingWanderPoint(GameLogicContext context)
        {
            return WANDER_PLACEMENT;
        }

        protected override bool IsMoverWorkingFaceWanderPoint(GameLogicContext context, string wanderPlacementId)
        {
            return false;
        }

        /// <summary>
        /// Idle times use UnityEngine.Random, not the game's Random used for the heart roll.
        /// </summary>
        protected override float GetMoverWorkIdleSec(GameLogicContext context)
        {
            return UnityEngine.Random.Range(4f, 8f);
        }
        
        protected override float GetMoverRestIdleSec(GameLogicContext context)
        {
            return UnityEngine.Random.Range(4f, 6f);
        }
    }
}
