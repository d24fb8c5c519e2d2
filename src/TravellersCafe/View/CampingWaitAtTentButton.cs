using System;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The button over a camp tent where a guest waits to be let in.
    /// </summary>
    public class CampingWaitAtTentButton : MonoBehaviour
    {
        public Action onClick;
    }
}
