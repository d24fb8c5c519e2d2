using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sanctuary maker's icon when a crafted item can be claimed.
    /// </summary>
    public partial class SanctuaryMakerCanClaimView : MonoBehaviour
    {
        public UIObjectPool itemInfoPool;
    }
}
