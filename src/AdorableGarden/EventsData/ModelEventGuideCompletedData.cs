using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventGuideCompletedData
    /// </summary>
    public partial class ModelEventGuideCompletedData : EventData
    {


    }
}
