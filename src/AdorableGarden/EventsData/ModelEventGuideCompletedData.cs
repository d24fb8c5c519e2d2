using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// A guide (tutorial) finished.
    /// </summary>
    public partial class ModelEventGuideCompletedData : EventData
    {
        public string guideId;
    }
}
