using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The planter a crop grows in; the crop's sprite is made in anchorCrop.
    /// </summary>
    public partial class PlanterView : MonoBehaviour
    {
        public Anchor anchorCrop;
    }
}
