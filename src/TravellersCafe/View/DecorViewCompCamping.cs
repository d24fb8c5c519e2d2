using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A camp tent's view of who camps in it.
    /// </summary>
    public class DecorViewCompCamping : DecorViewComp
    {
    }
}
