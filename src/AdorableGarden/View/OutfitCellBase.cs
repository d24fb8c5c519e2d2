using System;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A cell of the outfit grid showing one template (an outfit or a pet); a click reports the
    /// template id.
    /// </summary>
    public abstract partial class OutfitCellBase : EnhancedGridCell
    {
        public UIButton button;
        public string TemplateId;
        public Action<string> onClick;
        protected BaseGame game;
        protected BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string templateId)
        {
            this.game = game;
            this.gameView = gameView;
            TemplateId = templateId;
            OnInitialize();
        }

        public abstract void OnInitialize();

        public void OnButtonClick()
        {
            onClick?.Invoke(TemplateId);
        }
    }
}
