using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class GuidedTaskButtonView
    {
        /// <summary>
        /// Without its prefab the button makes its own parts: the panel with the task (icon, text, progress) and
        /// the complete panel.
        /// </summary>
        void Awake()
        {
            if (panel == null)
            {
                panel = AddPart("Panel");
                taskPanel = AddPart("TaskPanel");
                completePanel = AddPart("CompletePanel");
                anchorThumbnail = taskPanel.AddComponent<UIAnchor>();
                taskText = taskPanel.AddComponent<TextMeshProUGUI>();
                progressBar = taskPanel.AddComponent<UIProgressBar>();
                anim = gameObject.AddComponent<Animator>();
            }
        }

        GameObject AddPart(string partName)
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(panel != null ? panel.transform : transform, false);
            return part;
        }
    }
}
