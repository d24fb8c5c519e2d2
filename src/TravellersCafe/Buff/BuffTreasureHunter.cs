/*
 * Gives character treasure-hunt digs a bonus shard drop whose chance grows with each miss in a
 * row, and keeps the treasure hunter moving around the camp room. The miss streak is stored on the
 * Staff record, rises on each miss and resets on a hit. The roll uses actualChanceMul rather than
 * chance, which here appears only in the description mapping.
 */
using System.Collections.Generic;
using I2.Loc;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffTreasureHunter : Buff
    {
        public int chance = 15;
        /// <summary>
        /// 0.033 per step, compounded by the miss streak in OnBuffTreasureHuntDigGetBonus.
        /// </summary>
        public SkyNum actualChanceMul = (SkyNum)33 / 1000;
        public int[] bonusShards;
        const string KEY_MISS_STREAK = "BuffTreasureHunter.MissStreak";
        private const string WANDER_PLACEMENT = "BakeryTreasureHunterWander";
        
        public BuffTreasureHunter()
        {
            des = ScriptLocalization.Staff_TreasureHunter.BuffDes;
            desKeyToNames = InitAbilityDesKeyNames(new object[]
            {
                "_X1", "chance", DynamicTooltip.ValueMode.IntToPercentPerThousand, 
                "_Y1", "bonusShards",
            });
            
            bonusShards = new int[CoreGameSettings.GetSettings().maxUnitLvl];
            // bonusShards[i] is 3 + i, so index 0 holds 3 and index 4 holds 7.
            for(int i = 0; i < bonusShards.Length; ++i)
            {
                bonusShards[i] = 3 + i;
            }
        }

        public override void OnBuffTreasureHuntDigGetBonus(GameLogicContext context, long ownerInstanceId,  LootData.Chest baseReward, List<LootData.Chest> bonusRewards)
        {
            // Only character-number rewards can earn a bonus; other digs leave the miss streak
            // unchanged.
            if(baseReward.specType != SpecType.CharacterIdNumber)
            {
                return;
            }

            var owner = context.game.GetUnitByInstanceId(ownerInstanceId);
            Staff staff = context.game.staffManager.Get(owner.templateId);
            int missStreak = staff.GetDataValue(KEY_MISS_STREAK, 0);
            // The chance is 1.033 to the power of streak + 1, minus one. That gives 0.033 with no
            // misses, about 0.067 after one miss and about 0.102 after two, capped at 1.
            SkyNum bonusChance = SkyNumUtil.Pow(SkyNum.One + actualChanceMul, missStreak + 1) - SkyNum.One;
            bonusChance = SkyNumUtil.Min(bonusChance, SkyNum.One);
            
            if (context.game.Random.Range(SkyNum.Zero, SkyNum.One) <= bonusChance)
            {
                int sheardAmount = GetStatsByLvl(bonusShards, staff.lvl);
                
                // A copy of the base reward in which only the drop count is replaced, by the
                // level's shard amount.
                var extraReward = new LootData.Chest(baseReward);
                extraReward.dropCount = sheardAmount;
                bonusRewards.Add(extraReward);

                staff.SetDataValue(KEY_MISS_STREAK, 0);
            }
            else
            {
                staff.SetDataValue(KEY_MISS_STREAK, missStreak + 1);
            }
        }

        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            base.OnBuffUpdate(context, unitInstanceId, deltaTime);
            var unit = context.game.GetUnitByInstanceId(unitInstanceId);
            AIUnit aiU = context.ai.GetAIUnit(unitInstanceId);
            
            // Passes true for working, so the treasure hunter moves as working in the camp room on
            // every tick.
            OnBuffUpdateMover(CoreGameSettings.GetSettings().campRoomId, context, deltaTime, unit, aiU, true);
        }
        
        protected override string GetMoverWorkingWanderPoint(GameLogicContext context)
        {
            return BuffTreasureHunter.WANDER_PLACEMENT;
        }
        
        protected override float GetMoverWorkIdleSec(GameLogicContext context)
        {
            return Random.Range(4f, 8f);
        }
        
        protected override bool IsMoverWorkingFaceWanderPoint(GameLogicContext context, string wanderPlacementId)
        {
            return false;
        }
        
        protected override float GetMoverRestIdleSec(GameLogicContext context)
        {
            return Random.Range(4f, 8f);
        }
    }
}
