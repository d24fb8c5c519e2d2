using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// An offer's art behind its store cell.
    /// </summary>
    public partial class StoreOfferBackground : MonoBehaviour
    {
    }
}
