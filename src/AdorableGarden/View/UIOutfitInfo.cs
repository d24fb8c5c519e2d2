using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Shows one outfit through the info parts (rarity, level, perks, button) below it: an owned
    /// outfit, or its template only.
    /// </summary>
    public class UIOutfitInfo : MonoBehaviour
    {
        public string TemplateId { get; private set; }

        public void Initialize(BaseGame game, BaseGameView gameView, string outfitTemplateId, Outfit outfit = null, bool showTemplateInfoOnly = false)
        {
            TemplateId = outfitTemplateId;
            foreach (var part in GetComponentsInChildren<UIOutfitInfoPart>(true))
            {
                part.Initialize(game, gameView, outfitTemplateId, outfit, showTemplateInfoOnly);
            }
        }

        /// <summary>
        /// The part of type T below this info, or null.
        /// </summary>
        public T Find<T>() where T : Component
        {
            return GetComponentInChildren<T>(true);
        }
    }

    /// <summary>
    /// One part of an outfit's info: the outfit it shows, and whether only its template is shown.
    /// </summary>
    public abstract class UIOutfitInfoPart : MonoBehaviour
    {
        protected BaseGame game;
        protected BaseGameView gameView;
        public string TemplateId { get; private set; }
        /// <summary>
        /// The outfit instance shown; null to read the player's own outfit of that template.
        /// </summary>
        public Outfit Outfit { get; private set; }
        public bool IsShowTemplateOnly { get; private set; }

        public void Initialize(BaseGame game, BaseGameView gameView, string outfitTemplateId, Outfit outfit = null, bool isShowTemplateOnly = false)
        {
            this.game = game;
            this.gameView = gameView;
            TemplateId = outfitTemplateId;
            Outfit = outfit;
            IsShowTemplateOnly = isShowTemplateOnly;
            OnInitialize();
        }

        public abstract void OnInitialize();

        public Template.OutfitTemplate GetOutfitTemplate()
        {
            return Template.OutfitTemplate.GetById(TemplateId);
        }
    }
}
