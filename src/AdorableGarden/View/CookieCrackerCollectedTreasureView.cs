using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One slot of the collected-treasure row: the candy, its value and the festival currency.
    /// </summary>
    public partial class CookieCrackerCollectedTreasureView : MonoBehaviour
    {
        public SkyAssetSpriteRenderer candyRndr;
        public TMP_Text valueText;
        public UIResourceInfo uiResource;
        public Animator anim;
    }
}
