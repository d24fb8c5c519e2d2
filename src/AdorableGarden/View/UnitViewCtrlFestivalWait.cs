using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UnitViewCtrlFestivalWaitHandler holds its logic.
    /// </summary>
    public class UnitViewCtrlFestivalWait : UnitViewCtrl
    {
    }
}
