using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A child object shown on a decor (e.g. the egg in the hatchery).
    /// </summary>
    public class DecorViewChild : MonoBehaviour
    {
        public SelectableObject selectableObj;
    }
}
