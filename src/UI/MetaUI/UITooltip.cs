using TMPro;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// A title-and-text tooltip that its opener keeps and fills while it shows (the texts are the
    /// tooltip object's "Title" and "Desc" data); open while it is the one its sub-view shows.
    /// </summary>
    public class UITooltip : MonoBehaviour
    {
        public TooltipSubView SubView { get; set; }

        public bool IsOpen { get { return SubView != null && SubView.CurTooltip == gameObject; } }

        public void SetTitle(string title)
        {
            GetText("Title").SetText(title);
        }

        public void SetDesc(string desc)
        {
            GetText("Desc").SetText(desc);
        }

        TextMeshProUGUI GetText(string key)
        {
            ObjectData texts = GetComponent<ObjectData>() ?? gameObject.AddComponent<ObjectData>();
            return texts.GetData<TextMeshProUGUI>(key);
        }
    }
}
