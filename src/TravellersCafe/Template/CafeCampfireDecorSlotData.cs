using Miraren.Util;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The decor slot of the cafe's campfire; the stories name it by this class, Id is its template id.
    /// </summary>
    public class CafeCampfireDecorSlotData : DecorSlotData
    {
        public const string Id = DecorUtil.DECOR_SLOT_CAFE_CAMPFIRE_ID;

        public CafeCampfireDecorSlotData(string roomTemplateId) : base(Id, roomTemplateId)
        {
        }
    }
}
