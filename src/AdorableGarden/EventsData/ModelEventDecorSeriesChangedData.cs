using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventDecorSeriesChangedData
    /// </summary>
    public partial class ModelEventDecorSeriesChangedData : EventData
    {


    }
}
