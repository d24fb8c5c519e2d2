using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// One placed decor in a house: its template, room position, scale (a negative x is flipped),
    /// and whether it is the player's own copy and may be removed.
    /// </summary>
    public class HouseDecor
    {
        public long instanceId;
        public string templateId;
        public Vector2 pos;
        public Vector2 scale;
        public bool isPlayerOwned;
        public bool isCanRemove;

        public HouseDecor(long instanceId, string templateId, Vector2 pos, Vector2 scale, bool isPlayerOwned, bool isCanRemove)
        {
            this.instanceId = instanceId;
            this.templateId = templateId;
            this.pos = pos;
            this.scale = scale;
            this.isPlayerOwned = isPlayerOwned;
            this.isCanRemove = isCanRemove;
        }
    }

    /// <summary>
    /// A unit (pet or guest) shown in a house, where it stands and which way it faces.
    /// </summary>
    public class HouseUnit
    {
        public long instanceId;
        public string templateId;
        public Vector2 pos;
        public Vector2 scale;
        public bool isFaceRight;
        public bool isPlayerOwned;
        public bool isCanRemove;
        public Pet pet;

        public HouseUnit(long instanceId, string templateId, Vector2 pos, Vector2 scale, bool isFaceRight, bool isPlayerOwned, bool isCanRemove, Pet pet)
        {
            this.instanceId = instanceId;
            this.templateId = templateId;
            this.pos = pos;
            this.scale = scale;
            this.isFaceRight = isFaceRight;
            this.isPlayerOwned = isPlayerOwned;
            this.isCanRemove = isCanRemove;
            this.pet = pet;
        }
    }
}
