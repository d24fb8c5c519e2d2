using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ViewEventDecorPreviewRequestedData
    /// </summary>
    public partial class ViewEventDecorPreviewRequestedData : EventData
    {


    }
}
