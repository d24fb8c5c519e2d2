using Miraren.Util;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The decor slot of the cafe truck; the stories name it by this class, Id is its template id.
    /// </summary>
    public class CafeTruckDecorSlotData : DecorSlotData
    {
        public const string Id = DecorUtil.DECOR_SLOT_CAFE_TRUCK_ID;

        public CafeTruckDecorSlotData(string roomTemplateId) : base(Id, roomTemplateId)
        {
        }
    }
}
