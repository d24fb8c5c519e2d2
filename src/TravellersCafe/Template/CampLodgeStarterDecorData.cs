using Miraren.Util;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The lodge's starter decor, built in the camp lodge slot; the stories name it by this class, Id is its
    /// template id.
    /// </summary>
    public class CampLodgeStarterDecorData : DecorData
    {
        public const string Id = nameof(CampLodgeStarterDecorData);

        public CampLodgeStarterDecorData(bool isForPlayer) : base(Id, DecorUtil.DECOR_SLOT_CAMP_LODGE_ID, isForPlayer)
        {
        }
    }
}
