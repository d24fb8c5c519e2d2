using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The requirement a waiting story unit shows above its head: the greenhouse (chapter) to
    /// reach, or the total crop level with its progress (UnitViewCtrlStoryWaitForClickHandler).
    /// </summary>
    public class UnitViewStoryReqWidget : MonoBehaviour
    {
        public GameObject greenhouseReq;
        public GameObject cropsLvlReq;
        public TMP_Text cropsLvlReqText;
    }
}
