/*
 * Tag for a unit template. Initialize stores the game, view and template id, then
 * UIUnitInfoTagExt.OnInitialize runs with them.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A staff unit's category tag: its name on a background of the category's colour.
    /// </summary>
    public class UIUnitInfoTag : MonoBehaviour
    {
        public GameObject panel;
        public TMP_Text tagText;
        public Graphic bgGraphic;
        /// <summary>
        /// A public field, so it can also be set directly before OnInitialize is called again.
        /// </summary>
        public string TemplateId;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string templateId)
        {
            this.game = game;
            this.gameView = gameView;
            TemplateId = templateId;
            OnInitialize();
        }

        /// <summary>
        /// A null TemplateId returns null without a lookup; any other id goes to
        /// UnitTemplate.GetUnitById.
        /// </summary>
        public UnitTemplate GetUnitTemplate() => TemplateId == null ? null : UnitTemplate.GetUnitById(TemplateId);

        public void OnInitialize() => UIUnitInfoTagExt.OnInitialize(game, gameView, this);
    }
}
