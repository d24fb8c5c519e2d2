/*
 * ToLTEGardenTemplateId throws a UnityException naming the given live event type for every input,
 * so it never returns an id.
 */
using UnityEngine;

namespace Miraren.AdorableGarden.Template {
    public static class LiveEventTypeExtension {
        public static string ToLTEGardenTemplateId(LiveEventType lteType) {
            throw new UnityException("[LiveEventTypeExtension].ToLTEGardenTemplateId Unsupported Type: " + lteType.ToString());
        } // ToLTEGardenTemplateId
    } // LiveEventTypeExtension
} // namespace Miraren.AdorableGarden.Template
