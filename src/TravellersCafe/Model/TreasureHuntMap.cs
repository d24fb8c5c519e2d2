using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// A thing placed on a treasure-hunt map: a circle at pos that no other thing may overlap.
    /// </summary>
    public abstract class TreasureHuntObject
    {
        public Vector2 pos;

        public abstract float GetRadius();

        public bool IsIntersecting(TreasureHuntObject other)
        {
            float minDist = GetRadius() + other.GetRadius();
            return (pos - other.pos).sqrMagnitude < minDist * minDist;
        }
    }

    /// <summary>
    /// A spot to dig, holding the loot type rolled for it.
    /// </summary>
    public class TreasureHuntDigSpot : TreasureHuntObject
    {
        public const float RADIUS = 0.6f;

        public int instanceId;
        public SpecType specType;
        public bool isClaimed;
        /// <summary>
        /// The loot rolled for the spot once it is dug or revealed; null before.
        /// </summary>
        public TreasureHuntDigResult digResult;

        public override float GetRadius()
        {
            return RADIUS;
        }
    }

    /// <summary>
    /// A decoration on the map; its size follows its scale.
    /// </summary>
    public class TreasureHuntDecor : TreasureHuntObject
    {
        public const float RADIUS = 0.5f;

        public string templateId;
        public float scale = 1f;
        public bool isFlipped;

        public override float GetRadius()
        {
            return RADIUS * scale;
        }
    }

    /// <summary>
    /// One generated map: its template, dig spots, decors and the indexes of the spots dug so far.
    /// </summary>
    public class TreasureHuntMap
    {
        public string templateId;
        public List<TreasureHuntDigSpot> digSpots;
        public List<TreasureHuntDecor> decors;
        public List<int> digIndexes;

        public int GetDugCount()
        {
            return digIndexes.Count;
        }

        /// <summary>
        /// The list position of the spot, or -1.
        /// </summary>
        public int GetDigSpotIndex(int digSpotInstanceId)
        {
            return digSpots.FindIndex(digSpot => digSpot.instanceId == digSpotInstanceId);
        }
    }
}
