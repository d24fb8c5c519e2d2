using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The house calls made through the house's context: decor and pets taken out, default decor
    /// put back, merge orders and items.
    /// </summary>
    public partial class HouseLogicContext
    {
        public void RemoveHouseDecor(HouseType houseType, long houseDecorInstanceId) => HouseGameAIExt.RemoveHouseDecor(this, houseType, houseDecorInstanceId);

        public void AddDefaultBySlot(House house, HouseDecorType decorType) => HouseGameAIExt.AddDefaultBySlot(this, house, decorType);

        public void RemoveHousePet(HouseType houseType, long housePetInstanceId) => HouseGameAIExt.RemoveHousePet(this, houseType, housePetInstanceId);

        public void CompleteOrderAndGenerateOrders(MergeHouseAISubController controller, uint orderId) => MergeHouseAISubControllerExt.CompleteOrderAndGenerateOrders(this, controller, orderId);

        public void OnModelEventMergeItemCreatedOrQueued(MergeHouseAISubController subController, string itemTemplateId) => MergeHouseAISubControllerExt.OnModelEventMergeItemCreatedOrQueued(this, subController, itemTemplateId);
    }
}
