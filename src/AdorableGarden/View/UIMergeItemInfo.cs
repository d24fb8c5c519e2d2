using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A merge item's icon and info button in a popup or cell: Initialize hands the item's template id
    /// to the UIMergeItemInfoIcon and UIMergeItemInfoButton below it.
    /// </summary>
    public class UIMergeItemInfo : MonoBehaviour
    {
        public string TemplateId { get; private set; }

        public void Initialize(BaseGame game, BaseGameView gameView, string templateId)
        {
            TemplateId = templateId;
            foreach (var icon in GetComponentsInChildren<UIMergeItemInfoIcon>(true))
            {
                icon.TemplateId = templateId;
                icon.OnInitialize(game, gameView);
            }
            foreach (var button in GetComponentsInChildren<UIMergeItemInfoButton>(true))
                button.Initialize(game, gameView, templateId);
        }
    }
}
