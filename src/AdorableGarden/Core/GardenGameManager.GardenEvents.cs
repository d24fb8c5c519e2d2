using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// Before the first tick, the garden sub view builds the garden room from its template
        /// (lounge and crop floors, roof, path grid size, crop renders), the floors get their
        /// placement points, and the path grid is scanned. A garden reloaded after a prestige builds
        /// its room again this way, its HUD's resource counters already made.
        /// </summary>
        void BuildGardenRoom()
        {
            GardenSubView gardenSubView = context.View.GetSubView<GardenSubView>();
            gardenSubView.OnInitialize(context.Game, context.View);
            AddGardenRoomPlacements(gardenSubView.GardenView, GardenTemplate.GetGardenTemplateById(context.Game.gardenTemplateId));
            AddGardenItemBoxes(gardenSubView.GardenView, GardenTemplate.GetGardenTemplateById(context.Game.gardenTemplateId));
            AddCropFloorSubViews(gardenSubView.GardenView);
            if (context.View.GetSubView<ResourcesSubView>() == null)
            {
                AddGardenResources(context.View.GetSubView<HeadsUpDisplaySubView>());
            }
            gardenSubView.OnPostInitialize();
            context.Game.PostInitialize();
        }
    }
}
