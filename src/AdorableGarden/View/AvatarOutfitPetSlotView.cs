using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// AvatarOutfitPetSlotViewExt holds its logic.
    /// </summary>
    public class AvatarOutfitPetSlotView : MonoBehaviour
    {
    }
}
