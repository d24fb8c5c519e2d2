/*
 * Records the skin template id and passes the game, view and id on to each UISkinInfoIcon below
 * this object.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Shows one skin through the skin info parts below it.
    /// </summary>
    public class UISkinInfo : MonoBehaviour
    {
        public string TemplateId { get; private set; }

        public void Initialize(BaseGame game, BaseGameView gameView, string skinTemplateId)
        {
            TemplateId = skinTemplateId;
            // Passing true includes inactive children, so icons hidden now are still set up for
            // later.
            foreach (var icon in GetComponentsInChildren<UISkinInfoIcon>(true))
            {
                icon.Initialize(game, gameView, skinTemplateId);
            }
        }
    }
}
