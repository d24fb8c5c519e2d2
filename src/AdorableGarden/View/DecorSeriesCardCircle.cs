using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One reward circle of a decor series card: a decor's icon or a chest's info, whichever the
    /// reward is.
    /// </summary>
    public class DecorSeriesCardCircle : MonoBehaviour
    {
        public UIHouseDecorInfo decorIcon;
        public UIChestInfo chestInfo;
    }
}
