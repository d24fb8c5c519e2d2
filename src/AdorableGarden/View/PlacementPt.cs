using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A named point of a room where units stand, spawn or work.
    /// </summary>
    public class PlacementPt : MonoBehaviour
    {
        public string placementId;
        public bool isFaceRight;
        public int sortingOrder;

        public Vector3 GetPositionInWorldSpace()
        {
            return transform.position;
        }

        public Vector3 GetPositionInRoomSpace()
        {
            return BaseRoomView.GetOuterRoomView(transform).WorldToRoomPosition(transform.position);
        }

        public Vector3 GetScale()
        {
            return transform.localScale;
        }

        public PlacementSettings ToPlacementSettings()
        {
            return new PlacementSettings(isFaceRight, GetPositionInRoomSpace(), GetScale(), sortingOrder);
        }
    }

    /// <summary>
    /// A placement that is the line from start to end; units pick a spot along it.
    /// </summary>
    public class PlacementLine : PlacementPt
    {
        public PlacementPt start;
        public PlacementPt end;

        public Vector2 GetRandomPosOnLineInRoomSpace()
        {
            return Vector2.Lerp(start.GetPositionInRoomSpace(), end.GetPositionInRoomSpace(), Random.value);
        }

        public Vector2 GetMidPosInRoomSpace()
        {
            return Vector2.Lerp(start.GetPositionInRoomSpace(), end.GetPositionInRoomSpace(), 0.5f);
        }
    }

    /// <summary>
    /// A placement that is an area of the given size centred on this point.
    /// </summary>
    public class PlacementRect : PlacementPt
    {
        public Vector2 size;

        public Vector2 GetRandomPosInRoomPos()
        {
            Vector2 offset = new Vector2((Random.value - 0.5f) * size.x, (Random.value - 0.5f) * size.y);
            return (Vector2)GetPositionInRoomSpace() + offset;
        }
    }

    /// <summary>
    /// One crop slot, with the line gardeners harvest from.
    /// </summary>
    public class PlacementCrop : PlacementPt
    {
        public PlacementLine harvestLine;
    }

    /// <summary>
    /// A crop floor's crop slots.
    /// </summary>
    public class PlacementCropSet : PlacementPt
    {
        public PlacementCrop[] crops = new PlacementCrop[0];
    }

    /// <summary>
    /// A group of placements used together (e.g. every spot where honey is dropped).
    /// </summary>
    public class PlacementSet : PlacementPt
    {
        public PlacementPt[] setPlacements = new PlacementPt[0];
    }

    /// <summary>
    /// A table: each seat with the point its server stands at.
    /// </summary>
    public class PlacementTable : PlacementPt
    {
        public TableIds[] tableIds = new TableIds[0];

        public TableIds[] GetAllTableIds()
        {
            return tableIds;
        }
    }

    public class TableIds
    {
        public string seatPlacementId;
        public string servePlacementId;
    }
}
