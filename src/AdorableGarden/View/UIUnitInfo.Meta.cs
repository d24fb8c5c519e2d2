using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Shows one unit (or an avatar as dressed) through the info parts below it.
    /// </summary>
    public partial class UIUnitInfo
    {
        public string TemplateId { get; private set; }

        public void Initialize(BaseGame game, BaseGameView gameView, string unitTemplateId)
        {
            Initialize(game, gameView, unitTemplateId, null);
        }

        public void Initialize(BaseGame game, BaseGameView gameView, Avatar avatar)
        {
            Initialize(game, gameView, avatar.templateId, avatar);
        }

        void Initialize(BaseGame game, BaseGameView gameView, string unitTemplateId, Avatar avatar)
        {
            TemplateId = unitTemplateId;
            foreach (var icon in GetComponentsInChildren<UIUnitInfoIcon>(true))
            {
                icon.Initialize(game, gameView, unitTemplateId, avatar);
            }
        }

        public void Unload()
        {
            foreach (var icon in GetComponentsInChildren<UIUnitInfoIcon>(true))
            {
                icon.OnUnload();
            }
            TemplateId = null;
        }

        /// <summary>
        /// The part of type T below this info, or null.
        /// </summary>
        public T Find<T>() where T : Component
        {
            return GetComponentInChildren<T>(true);
        }
    }
}
