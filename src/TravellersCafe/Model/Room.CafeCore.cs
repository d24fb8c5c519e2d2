using System;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.Model
{
    public partial class Room
    {
        /// <summary>
        /// Whether the player has unlocked the room (its slots may still be empty).
        /// </summary>
        public bool isUnlocked;

        /// <summary>
        /// Where (room space) the room's placement point with that id is.
        /// </summary>
        public Func<string, Vector2> GetPlacementPosById => placementId => RoomData.GetRoomByTemplateId(templateId).GetPlacementPosById(placementId);
    }
}
