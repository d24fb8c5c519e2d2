/*
 * Rewards watching an ad through the seer staff. Each watch pays an acorn chest sized by the
 * seer's level, up to maxTimes watches per day. The use count and the next reset time are stored
 * on the Staff record. InitCDs runs before every count check, so a reset time that has passed
 * clears the count first.
 */
using System;
using I2.Loc;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffSeer : Buff
    {
        private const string KEY_CD_UNIX = "BuffSeer.cdUnix";
        private const string KEY_USE_COUNT = "BuffSeer.useCount";

        public int[] acornDrops = {300, 400, 500, 650, 800, 1000, 1200, 1450, 1700, 2000, 2300, 2600, 2950, 3300, 3650, 4050, 4450, 4850, 5300, 5750, 6200};
        /// <summary>
        /// Ad rewards allowed between two resets.
        /// </summary>
        public int maxTimes = 8;

        public BuffSeer()
        {
            this.des = ScriptLocalization.Staff_Seer.BuffDes;
            this.desKeyToNames = this.InitAbilityDesKeyNames(new object[]
            {
                "_X1", "acornDrops", "_Y1", "maxTimes",
            });
        }

        public override void OnBuffWatchAd(GameLogicContext context, long ownerInstanceId)
        {
            Unit ownerUnit = context.game.GetUnitByInstanceId(ownerInstanceId);
            Staff staffOwner = context.game.staffManager.Get(ownerUnit.templateId);
            
            this.InitCDs(context, staffOwner);
            int useCount = staffOwner.GetDataValue(KEY_USE_COUNT, 0);
            if (useCount >= this.maxTimes)
            {
                return;
            }

            // The count is raised before paying. Once it reaches maxTimes, further watches give
            // nothing until the next reset.
            staffOwner.SetDataValue(KEY_USE_COUNT, useCount + 1);
            int acorns = GetStatsByLvl(this.acornDrops, staffOwner.lvl);
            LootData.Chest[] chests = {LootData.Chest.ChestAcorn(acorns)};
            Unit staffUnit = context.game.GetUnitByTemplateId(staffOwner.staffId);
            AI.AIUtil.Pay(context, staffUnit, "CampSeerPickup", chests, "SeerReward", Item.ItemProperty.Spawned);
        }
        
        private void InitCDs(GameLogicContext context, Staff staffOwner)
        {
            // A missing key reads as the Unix epoch, which is already past, so the first call sets
            // a reset time and zeroes the count.
            DateTimeOffset cdNextAt = DateTimeOffset.FromUnixTimeSeconds(staffOwner.GetDataValue(KEY_CD_UNIX, 0L));
            int resetEveryXDays = 1;
            // Also resets when the stored time is more than one day ahead of server time.
            if (cdNextAt <= ServerTimeSubManager.serverTimeUtc || (cdNextAt - ServerTimeSubManager.serverTimeUtc).TotalDays > resetEveryXDays)
            {
                DateTimeOffset serverTimeUtc = ServerTimeSubManager.serverTimeUtc;
                // Cut the server time back to the start of its day, then step forward one day at a
                // time until it is not earlier than now. At 14:30 this gives 00:00 of the next
                // day.
                cdNextAt = serverTimeUtc.AddHours(-serverTimeUtc.Hour);
                cdNextAt = cdNextAt.AddMinutes(-cdNextAt.Minute);
                cdNextAt = cdNextAt.AddSeconds(-cdNextAt.Second);
                cdNextAt = cdNextAt.AddMilliseconds(-cdNextAt.Millisecond);
                while (cdNextAt < ServerTimeSubManager.serverTimeUtc)
                {
                    cdNextAt = cdNextAt.AddDays(resetEveryXDays);
                }

                staffOwner.SetDataValue(KEY_CD_UNIX, cdNextAt.ToUnixTimeSeconds());
                staffOwner.SetDataValue(KEY_USE_COUNT, 0);
            }
        }
    }
}
