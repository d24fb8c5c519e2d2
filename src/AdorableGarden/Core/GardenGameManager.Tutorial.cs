using Miraren.AdorableGarden.View;
using Pathfinding;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// Each crop floor's sub view as its prefab holds it (a tap on the floor opens its unlock or
        /// level-up widget, as the first-crop guide has the player do), once the floor has its
        /// placement points; the scene's A* names the tag their fly links carry: the flights' tag 2, which avatars and
        /// pets may take and walkers not (AIActionFindPath).
        /// </summary>
        void AddCropFloorSubViews(GardenView gardenView)
        {
            AstarPath.active.tagNames[2] = "AvatarFly";
            foreach (FloorView floorView in gardenView.CropFloorViews)
            {
                floorView.subView = AddPart<CropFloorSubView>(floorView.transform, "CropFloorSubView");
                floorView.subView.Initialize(context.Game, context.View, floorView);
            }
        }
    }
}
