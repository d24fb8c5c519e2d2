/*
 * Chooses the decor-click handler type from the clicked slot's template id. Several ids share one
 * handler type: the three camp tents, the four sanctuary pots, the two makers and the two
 * hatcheries. Because ViewEventAIHandler caches one instance per type, those slots also share one
 * instance. An id that is not in the table throws. IsHaveHandler lets callers test an id first.
 */
using System;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.EventsData
{
    public abstract class ViewEventDecorClickedAIHandler : ViewEventAIHandler
    {
        /// <summary>
        /// Protected and on an abstract class, so instances are only ever concrete subclasses,
        /// created by reflection in ViewEventAIHandler.
        /// </summary>
        protected ViewEventDecorClickedAIHandler()
        {
        }

        //////////////////////////////////////////////////////////////////////////
        //[Add Here]
        private static Dictionary<string, Type> constructors = new Dictionary<string, Type> {
            {"CafeMenuDecorSlotData", typeof(ViewEventDecorCafeMenuClickedAIHandler) },
            {"CafeTruckDecorSlotData", typeof(ViewEventDecorCafeTruckClickedAIHandler) },
            {"CampTent1DecorSlotData", typeof(ViewEventDecorCampTentClickedAIHandler) },
            {"CampTent2DecorSlotData", typeof(ViewEventDecorCampTentClickedAIHandler) },
            {"CampTent3DecorSlotData", typeof(ViewEventDecorCampTentClickedAIHandler) },
            {"CampLodgeDecorSlotData", typeof(ViewEventDecorCampLodgeClickedAIHandler) },
            {"BakeryWindmillDecorSlotData", typeof(ViewEventDecorBakeryWindmillClickedAIHandler) },
            {"BakeryOvenDecorSlotData", typeof(ViewEventDecorBakeryOvenClickedAIHandler) },
            {"SanctuaryBarnDecorSlotData", typeof(ViewEventDecorSanctuaryBarnClickedAIHandler) },
            {"SanctuaryPot1DecorSlotData", typeof(ViewEventDecorSanctuaryPotClickedAIHandler) },
            {"SanctuaryPot2DecorSlotData", typeof(ViewEventDecorSanctuaryPotClickedAIHandler) },
            {"SanctuaryPot3DecorSlotData", typeof(ViewEventDecorSanctuaryPotClickedAIHandler) },
            {"SanctuaryPot4DecorSlotData", typeof(ViewEventDecorSanctuaryPotClickedAIHandler) },
            {"SanctuaryMaker1DecorSlotData", typeof(ViewEventDecorSanctuaryMakerClickedAIHandler) },
            {"SanctuaryMaker2DecorSlotData", typeof(ViewEventDecorSanctuaryMakerClickedAIHandler) },
            {"SanctuaryFenceDecorSlotData", typeof(ViewEventDecorSanctuaryFenceClickedAIHandler) },
            {"SanctuaryHatchery1DecorSlotData", typeof(ViewEventDecorSanctuaryHatcheryClickedAIHandler) },
            {"SanctuaryHatchery2DecorSlotData", typeof(ViewEventDecorSanctuaryHatcheryClickedAIHandler) }
        };
        //[Add Here]
        //////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Whether a tap on the slot's decor has a handler above (the decors whose prefab takes taps).
        /// </summary>
        public static bool IsHaveHandler(string decorSlotTemplateId) => constructors.ContainsKey(decorSlotTemplateId);

        /// <summary>
        /// Looks up the exact template id string, using the default case-sensitive comparison. For
        /// example, "SanctuaryPot3DecorSlotData" returns
        /// ViewEventDecorSanctuaryPotClickedAIHandler. An unknown id throws UnityException with the
        /// id in its message.
        /// </summary>
        public static Type GetViewEventDecorClickedAIHandlerType( ViewEventDecorClickedData eventData)
        {
            if (constructors.ContainsKey(eventData.decorSlot.templateId))
            {
                return constructors[eventData.decorSlot.templateId];
            }
            throw new UnityEngine.UnityException($"[ViewEventDecorClickedAIHandler].GetViewEventDecorClickedAIHandlerType Failed to find handler for: {eventData.decorSlot.templateId}");
        }
    }
}
