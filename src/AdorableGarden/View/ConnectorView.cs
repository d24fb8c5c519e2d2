using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A ladder between two floors. It stands where its floor's ladder placement says; its two ends
    /// are placement points that units climb from and to.
    /// </summary>
    public class ConnectorView : MonoBehaviour
    {
        public PlacementPt placementStart;
        public PlacementPt placementEnd;
        public FloorView floorView;

        public void Initialize(GardenGame game, GardenGameView gameView, FloorView floorView, PlacementSettings placementSettings)
        {
            this.floorView = floorView;
            transform.position = floorView.RoomToWorldPosition(placementSettings.roomPos);
            Vector3 scale = placementSettings.scale;
            // A ladder facing left is the right-facing one mirrored.
            scale.x = placementSettings.isFaceRight ? Mathf.Abs(scale.x) : -Mathf.Abs(scale.x);
            transform.localScale = scale;
        }
    }
}
