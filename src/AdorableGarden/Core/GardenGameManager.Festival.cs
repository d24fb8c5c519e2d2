using Miraren.AdorableGarden.View;
using Miraren.UI;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// The garden HUD's festival buttons (where the festival tutorial finds them): the anchor of
        /// the festival button and the pool of its offer buttons, rebuilt when the house switches the
        /// festival and following the garden's store and resources. The festival button's click asks
        /// the garden view to open the festival screen; the house, which runs the festival, opens it.
        /// </summary>
        void CreateFestivalHudButtons()
        {
            HeadsUpDisplaySubView hud = context.View.GetSubView<HeadsUpDisplaySubView>();
            FestivalHudButtons buttons = AddPart<FestivalHudButtons>(hud.transform, "FestivalHudButtons");
            buttons.anchorButton = AddPart<UIAnchor>(buttons.transform, "AnchorButton");
            buttons.offerButtonPool = AddPart<UIObjectPool>(buttons.transform, "OfferButtonPool");
            hud.AddButton(buttons);
            buttons.OnInitialize(context.Game, context.View);
            houseContext.Game.ModelEventFestivalChanged += buttons.OnModelEventFestivalChanged;
            context.Game.ModelEventResourceUpdated += buttons.OnModelEventResourceUpdated;
            context.Game.ModelEventSkyStoreUpdated += buttons.OnModelEventSkyStoreUpdated;
            context.Game.ModelEventSkyStorePurchased += buttons.OnModelEventSkyStorePurchased;
            context.View.ViewEventFestivalEventViewOpen += eventData => houseContext.View.ViewEventFestivalEventViewOpen?.Invoke(eventData);
        }
    }
}
