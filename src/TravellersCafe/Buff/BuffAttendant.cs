/*
 * Gives the attendant staff two camp jobs. When the camp hook fires it issues, through AIUtil.Pay,
 * an acorn chest for that camper, sized by the attendant's level. On a timer it marks one waiting
 * camper as clicked. The timer part runs only while the attendant staff bonus is above zero, and
 * campers waiting at a tent are handled before those waiting to pay.
 */
using I2.Loc;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffAttendant : Buff
    {
        /// <summary>
        /// Acorn tip per check-in, one entry per staff level, read through GetStatsByLvl with the
        /// attendant's level.
        /// </summary>
        public int[] tipsPerCheckin = {300, 400, 500, 650, 800, 1000, 1200, 1450, 1700, 2000, 2300, 2600, 2950, 3300, 3650, 4050, 4450, 4850, 5300, 5750, 6200};

        /// <summary>
        /// Seconds left until the next auto check. It starts at 0, so the first update after
        /// creation runs a check at once.
        /// </summary>
        private float nextCheckAt;
        private float autoCheckInOrOutInterval = 5f;

        public BuffAttendant()
        {
            this.des = ScriptLocalization.Staff_Attendant.BuffDes;
            this.desKeyToNames = this.InitAbilityDesKeyNames(new object[]
            {
                "_X1", "tipsPerCheckin",
            });
        }

        public override void OnBuffCamp(GameLogicContext context, long ownerInstanceId, Unit camper)
        {
            Unit ownerUnit = context.game.GetUnitByInstanceId(ownerInstanceId);
            Staff staffOwner = context.game.staffManager.Get(ownerUnit.templateId);
            int tips = GetStatsByLvl(this.tipsPerCheckin, staffOwner.lvl);
            LootData.Chest[] chests = {LootData.Chest.ChestAcorn(tips)};
            AI.AIUtil.Pay(context, camper, "CampAttendantPickup", chests, "AttendantTips", Item.ItemProperty.Spawned);
        }

        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            this.nextCheckAt -= deltaTime;
            if (this.nextCheckAt > 0)
            {
                return;
            }

            // The countdown is reset before the bonus test, so checks stay 5 s apart even while
            // the bonus is zero and nothing else happens.
            this.nextCheckAt = this.autoCheckInOrOutInterval;
            SkyNum bonusAttendant = context.game.CountStaffBonus("AttendantStaffUnitData", SpecType.Staff_Attendant_Param1, null);
            if (bonusAttendant <= SkyNum.Zero)
            {
                return;
            }
            
            CoreGameSettings globalSettings = CoreGameSettings.GetSettings();
            var rooms = context.game.GetRooms();
            Room campRoom = null;
            // Uses the first room whose template is the camp room. With no camp room the tick does
            // nothing.
            foreach (Room room in rooms)
            {
                if (room.templateId == globalSettings.campRoomId)
                {
                    campRoom = room;
                    break;
                }
            }

            if (campRoom == null)
            {
                return;
            }

            System.Collections.Generic.IEnumerable<Unit> allUnits = campRoom.GetAllUnits();
            var campersAtFirstCheckPoint = new System.Collections.Generic.List<Unit>();
            var campersAtSecondCheckPoint = new System.Collections.Generic.List<Unit>();
            foreach (Unit unit in allUnits)
            {
                // Units with no state, or in any state other than the two camp waits, are ignored.
                if (unit.unitState == null)
                {
                    continue;
                }
                
                if (unit.unitState is UnitStateCampWaitAtTent)
                {
                    campersAtFirstCheckPoint.Add(unit);
                }
                else if (unit.unitState is UnitStateCampWaitToPay)
                {
                    campersAtSecondCheckPoint.Add(unit);
                }
            }
            
            // Only one camper is handled per check: a random tent waiter if there is one,
            // otherwise a random camper waiting to pay. With two at tents and three waiting to
            // pay, one of the two tent waiters is picked and the payers wait for a later check.
            if (campersAtFirstCheckPoint.Count > 0)
            {
                ((UnitStateCampWaitAtTent)campersAtFirstCheckPoint[context.game.Random.Range(0, campersAtFirstCheckPoint.Count)].unitState).isClicked = true;
                return;
            }
            if (campersAtSecondCheckPoint.Count > 0)
            {
                ((UnitStateCampWaitToPay)campersAtSecondCheckPoint[context.game.Random.Range(0, campersAtSecondCheckPoint.Count)].unitState).isClicked = true;
            }
        }
    }
}
