using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// The garden HUD's merge event button (where the merge tutorials find it), under its anchor,
        /// which shows it while merge is unlocked and an event is active and looks again when the
        /// house's merge event changes. Its click asks the garden view to open the merge event
        /// screen; the house, which runs the merge board, opens it.
        /// </summary>
        void CreateMergeHudButton()
        {
            MergeHudButtonAnchor anchor = AddPart<MergeHudButtonAnchor>(context.View.GetSubView<HeadsUpDisplaySubView>().transform, "MergeHudButtonAnchor");
            anchor.HudButton = AddPart<MergeHudButton>(anchor.transform, "MergeHudButton");
            houseContext.Game.ModelEventMergeEventIdChanged += anchor.OnModelEventMergeEventIdChanged;
            context.View.ViewEventMergeEventViewOpen += eventData => houseContext.View.ViewEventMergeEventViewOpen?.Invoke(eventData);
            anchor.OnInitialize(context.Game, context.View);
        }
    }
}
