/*
 * Holds a barn item change: its id, total counts before and after, source objects, an optional
 * world position with its flag, and a stamp.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public partial class ModelEventBarnItemUpdatedData : EventData
    {
        public string barnItemId;
        public int oldBarnTotalCount;
        public int newBarnTotalCount;
        public TemplateObject[] from;
        public bool useFromWorldPos;
        public Vector2 fromWorldPos;
        public long createdStamp;
    }
}
