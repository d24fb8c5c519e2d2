using Miraren.Util;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The decor slot of the camp's lodge; the stories name it by this class, Id is its template id.
    /// </summary>
    public class CampLodgeDecorSlotData : DecorSlotData
    {
        public const string Id = DecorUtil.DECOR_SLOT_CAMP_LODGE_ID;

        public CampLodgeDecorSlotData(string roomTemplateId) : base(Id, roomTemplateId)
        {
        }
    }
}
