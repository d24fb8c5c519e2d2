using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A room of a scene (the garden, one of its floors, a house) and its placement points.
    /// Room space is the outermost room's local space: unit positions are kept in it.
    /// </summary>
    public partial class BaseRoomView : MonoBehaviour
    {
        /// <summary>
        /// The outermost room view at or above t, or null.
        /// </summary>
        public static BaseRoomView GetOuterRoomView(Transform t)
        {
            BaseRoomView roomView = null;
            for (; t != null; t = t.parent)
            {
                roomView = t.GetComponent<BaseRoomView>() ?? roomView;
            }
            return roomView;
        }

        public Vector3 RoomToWorldPosition(Vector2 roomPos)
        {
            return GetOuterRoomView(transform).transform.TransformPoint(roomPos);
        }

        public Vector2 WorldToRoomPosition(Vector3 worldPos)
        {
            return GetOuterRoomView(transform).transform.InverseTransformPoint(worldPos);
        }

        /// <summary>
        /// The placement point with that id under this room, or null.
        /// </summary>
        public PlacementPt GetPlacementPoint(string placementId)
        {
            foreach (PlacementPt placementPt in GetComponentsInChildren<PlacementPt>())
            {
                if (placementPt.placementId == placementId)
                {
                    return placementPt;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A scene's room, made from its room template.
    /// </summary>
    public class RoomView : BaseRoomView
    {
        public string TemplateId;

        public void Initialize(Model.CoreGame game, BaseGameView gameView, string templateId)
        {
            TemplateId = templateId;
        }
    }
}
