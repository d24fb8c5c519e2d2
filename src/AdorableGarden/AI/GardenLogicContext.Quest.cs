using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The garden context's join to the quest progress kept from resource changes.
    /// </summary>
    public partial class GardenLogicContext
    {
        public void OnModelEventResourceUpdatedHandler(ModelEventResourceUpdatedData eventData) => QuestAISubControllerExt.OnModelEventResourceUpdatedHandler(this, eventData);
    }
}
