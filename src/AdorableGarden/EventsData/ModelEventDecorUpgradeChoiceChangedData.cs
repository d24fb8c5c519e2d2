using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventDecorUpgradeChoiceChangedData
    /// </summary>
    public partial class ModelEventDecorUpgradeChoiceChangedData : EventData
    {


    }
}
