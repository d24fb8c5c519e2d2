using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One crop of a crop floor: its planter (chosen by the floor's crop tier) holding the crop
    /// sprite.
    /// </summary>
    public partial class CropView : MonoBehaviour
    {
        public Anchor anchorPlanter;
        public Animator anim;
        public FloorView RoomView;
        public PlacementSettings Placement;
        public string TemplateId;
        public int CropIndex;

        public void Initialize(GardenGame game, GardenGameView gameView, FloorView roomView, PlacementSettings placement, string templateId, int cropIndex)
        {
            RoomView = roomView;
            Placement = placement;
            TemplateId = templateId;
            CropIndex = cropIndex;
            if (roomView != null)
            {
                transform.position = roomView.RoomToWorldPosition(placement.roomPos);
            }
            CropViewExt.Initialize(game, gameView, this, templateId);
        }
    }
}
