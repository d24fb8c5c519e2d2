using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Core
{
    /// <summary>
    /// Hiring staff, and the model's joins to the promote and sanctuary logic.
    /// </summary>
    public partial class CoreGame
    {
        /// <summary>
        /// Hires staffId at level 1 and tells the AI, which walks it to its post (with its unlock scene when the
        /// player hired it). A hire the player pays for takes the staff's unlock cost. Hiring twice does nothing.
        /// </summary>
        public Staff UnlockStaff(string staffId, bool isTriggeredByPlayer = false, bool isConsumeCost = false)
        {
            if (staffManager.Get(staffId) != null)
            {
                return staffManager.Get(staffId);
            }
            StaffUnitData staffData = UnitData.GetUnitById(staffId) as StaffUnitData;
            if (isConsumeCost && staffData?.unlockCost != null)
            {
                ConsumeCost(staffData.unlockCost);
            }
            Staff staff = staffManager.Add(staffId);
            var data = new ModelEventStaffUnlockedData { staff = staff, isTriggeredByPlayer = isTriggeredByPlayer };
            ModelEventStaffUnlocked?.Invoke(data);
            return staff;
        }

        public int GetPromoteEnergy() => PromoteSubControllerExtension.GetCurEnergy(this);
        public int GetPromoteMaxEnergy() => PromoteSubControllerExtension.GetMaxEnergy(this);
        public int GetPromoteNextEnergySec() => PromoteSubControllerExtension.GetNextEnergySec(this);
        public int GetSecTillPromoteReset() => PromoteSubControllerExtension.GetSecTillPromoteReset(this);
        public int GetAutoPromoteMaxBonusEnergy() => PromoteSubControllerExtension.GetAutoPromoteMaxBonusEnergy(this);
        public void OnPromoterUsed() => PromoteSubControllerExtension.OnPromoterUsed(this);
        public bool IsCanStartNewAutoPromote() => PromoteSubControllerExtension.IsCanStartNewAutoPromote(this);
        public LootData.Chest GetIAPAutoPromoteCost() => PromoteSubControllerExtension.GetIAPAutoPromoteCost();
        public int GetMaxAdsAutoPromoteCount() => PromoteSubControllerExtension.GetMaxAdsAutoPromoteCount(this);
        public int GetAdsAutoPromoteMaxCount() => PromoteSubControllerExtension.GetMaxAdsAutoPromoteCount(this);
        public int GetAdsAutoPromoteCount() => PromoteSubControllerExtension.GetAdsAutoPromoteCount(this);
        public void OnAdsAutoPromote() => PromoteSubControllerExtension.OnAdsAutoPromote(this);
        public int GetSecTillNextAdsAutoPromote() => PromoteSubControllerExtension.GetSecTillNextAdsAutoPromote(this);
        public bool IsHaveMissingIngredient(LootData.Chest[] costs) => SanctuaryAISubControllerExtension.IsHaveMissingIngredient(this, costs);
    }
}
