/*
 * Gives a musician staff member rounds of boosted tips: after resting it gets a random number of
 * boosts, and each qualifying payment at a cafe table pickup earns an extra tip scaled by level.
 * OnBuffUpdate starts a round through DoneResting once the saved cooldown passes and no boost
 * remains. OnBuffPay spends one boost per tip and, when the count reaches zero, sets the next
 * cooldown. Boost count and cooldown live in staff data, while per-placement tip times live only
 * in this instance's dictionary.
 */
using System.Collections.Generic;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffMusician : BuffStaffWithRest
    {
        private const string KEY_BOOST_LEFT = "BuffMusician.boostLeft";
        private const string KEY_CD_UNIX = "BuffMusician.cdUnix";
        /// <summary>
        /// Last Time.time a tip was paid at each placement id, used for a 3 second throttle; it is
        /// held in memory, not in staff data.
        /// </summary>
        private Dictionary<string, float> lastTipAt = new Dictionary<string, float>();

        public int[] percentInc;
        public int minGuests = 3;
        public int maxGuests = 5;
        public int restSec = 180;
        
        public BuffMusician()
        {
            des = I2.Loc.ScriptLocalization.Staff_Musician.BuffDes;
            desKeyToNames = InitAbilityDesKeyNames("_Y1", "minGuests", "_Y2", "maxGuests", "_X1", "percentInc", DynamicTooltip.ValueMode.ConvertToPercent, "_X2", "restSec");

            this.percentInc = new int[CoreGameSettings.GetSettings().maxUnitLvl];
            for (var i = 0; i < this.percentInc.Length; i++)
            {
                // Level index 0 gives 50, index 1 gives 65, index 9 gives 185.
                this.percentInc[i] = 50 + 15 * i;
            }

        }

        public override void DoneResting(GameLogicContext context, long ownerInstanceId)
        {
            var unit = context.game.GetUnitByInstanceId(ownerInstanceId);
            var staff = context.game.staffManager.Get(unit.templateId);

            // With the default fields this is Range(3, 6); the twice-restSec cooldown set below is
            // not read by OnBuffUpdate while boosts remain and is replaced by OnBuffPay when the
            // last boost is spent.
            var g = context.game.Random.Range(minGuests, maxGuests + 1);
            staff.SetDataValue(KEY_BOOST_LEFT, g);
            staff.SetDataValue(KEY_CD_UNIX, ServerTimeSubManager.serverTimeUtc.AddSeconds(restSec*2).ToUnixTimeSeconds());
        }

        bool IsTablePlacementId(string placementId)
        {
            if (string.IsNullOrEmpty(placementId)) return false;
            return placementId.StartsWith("CafeTablePickup");
        }

        public override void OnBuffPay(GameLogicContext context, long ownerInstanceId, Unit payer, string placementPointId, List<Item> items)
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
            
            //Need a cooldown for each pickup area, max 1 tips per 3 seconds.
            if (((ushort)items[0].prop & (ushort)Item.ItemProperty.Food) < 0)
            {
                return;
            }

            if (!IsTablePlacementId(placementPointId))
            {
                return;
            }

            // A pay at the same placement within 3 seconds of its last tip, 3 included, is ignored
            // and spends no boost.
            if (lastTipAt.ContainsKey(placementPointId) && UnityEngine.Time.time - lastTipAt[placementPointId] <= 3f)
            {
                return;
            }
            
            // Spending the last boost schedules the next round restSec seconds from now, 180 by
            // default.
            boostLeft--;
            staff.SetDataValue(KEY_BOOST_LEFT, boostLeft);
            if (boostLeft <= 0)
            {
                staff.SetDataValue(KEY_CD_UNIX, ServerTimeSubManager.serverTimeUtc.AddSeconds(restSec).ToUnixTimeSeconds());
            }
            
            

            // Each paid item's reward chest is copied and its drop count multiplied by this
            // level's percentInc value after Percent().
            SkyNum inc = GetStatsByLvl(percentInc, staff.lvl).Percent();
            var reward = new LootData.Chest[items.Count];
            for (var i = 0; i < reward.Length; i++)
            {
                reward[i] = new LootData.Chest(items[i].reward);
                reward[i].dropCount *= inc;
            }
            AIUtil.Pay(context, payer, "CafeMusicianPickup", reward, "MusicianTips", Item.ItemProperty.ItemPile);

            if (!lastTipAt.ContainsKey(placementPointId))
            {
                lastTipAt.Add(placementPointId, 0);
            }
            lastTipAt[placementPointId] = UnityEngine.Time.time;
        }

        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            var unit = context.game.GetUnitByInstanceId(unitInstanceId);
            var staff = context.game.staffManager.Get(unit.templateId);
            
            var boostLeft = staff.GetDataValue(KEY_BOOST_LEFT, 0);
            if (boostLeft > 0)
            {
                //No need resting.
                return;
            }

            // A missing key reads as 0, the epoch, which has always passed, so the first update
            // starts a round right away.
            var coolDownUnixTime = staff.GetDataValue(KEY_CD_UNIX, 0L);
            var coolDownTime = System.DateTimeOffset.FromUnixTimeSeconds(coolDownUnixTime);
            if (coolDownTime <= ServerTimeSubManager.serverTimeUtc)
            {
                //Do enter
                DoneResting(context, unitInstanceId);
            }
        }
    }
}
