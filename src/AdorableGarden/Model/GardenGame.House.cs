using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The decor series offer's changes, followed by its view in the garden.
    /// </summary>
    public partial class GardenGame
    {
        public Action<ModelEventDecorSeriesChangedData> ModelEventDecorSeriesChanged;
        public Action<ModelEventDecorSeriesPurchasedData> ModelEventDecorSeriesPurchased;
    }
}
