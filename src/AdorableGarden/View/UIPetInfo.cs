using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The pet part of a unit info: which pet it shows. UIPetInfoIcon and UIPetInfoTier read it.
    /// </summary>
    public class UIPetInfo : MonoBehaviour
    {
    }
}
