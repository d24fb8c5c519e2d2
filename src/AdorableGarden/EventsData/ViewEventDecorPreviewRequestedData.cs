using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// The player asks to preview a decor in the yard.
    /// </summary>
    public partial class ViewEventDecorPreviewRequestedData : EventData
    {
        public string decorSlotId;
        public string decorId;
    }
}
