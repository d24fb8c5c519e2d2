/*
 * String ids of specific decor slots in the cafe, camp and sanctuary areas, kept as constants so
 * callers look a slot up by id without repeating the literal; each value ends in DecorSlotData.
 */
using Miraren.Loot;
using Pathfinding;
using UnityEngine;
using Miraren.TravellersCafe.Model;

namespace Miraren.Util
{
	public static class DecorUtil
	{	
		public const string DECOR_SLOT_CAFE_CAMPFIRE_ID = "CafeCampfireDecorSlotData";
		public const string DECOR_SLOT_CAFE_TRUCK_ID = "CafeTruckDecorSlotData";
		public const string DECOR_SLOT_CAMP_TENT2_ID = "CampTent2DecorSlotData";
		public const string DECOR_SLOT_CAMP_LODGE_ID = "CampLodgeDecorSlotData";
		public const string DECOR_SLOT_SANCTUARY_HATCHERY_1_ID = "SanctuaryHatchery1DecorSlotData";
		public const string DECOR_SLOT_SANCTUARY_POT_1_ID = "SanctuaryPot1DecorSlotData";
		public const string DECOR_SLOT_SANCTUARY_MAKER_1_ID = "SanctuaryMaker1DecorSlotData";
		public const string DECOR_SLOT_SANCTUARY_MAKER_2_ID = "SanctuaryMaker2DecorSlotData";
    }
}
