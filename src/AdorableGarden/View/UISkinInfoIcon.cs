/*
 * A skin icon bound to a skin template id. Initialize stores the game, view and id and runs
 * UISkinInfoIconExt.OnInitialize, and destroying the object runs OnUnload through the same Ext
 * class.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A skin's thumbnail, or the skin itself rendered into an anchor.
    /// </summary>
    public class UISkinInfoIcon : MonoBehaviour
    {
        public SkyAssetSpriteRenderer thumbnailRndr;
        public UIAnchor anchorIcon;
        public string TemplateId { get; private set; }
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string skinTemplateId)
        {
            this.game = game;
            this.gameView = gameView;
            TemplateId = skinTemplateId;
            OnInitialize();
        }

        /// <summary>
        /// Looks the template up by TemplateId on every call; nothing is cached.
        /// </summary>
        public SkinTemplate GetSkinTemplate()
        {
            return SkinTemplate.GetById(TemplateId);
        }

        public void OnInitialize() => UISkinInfoIconExt.OnInitialize(game, gameView, this);
        public void OnUnload() => UISkinInfoIconExt.OnUnload(game, gameView, this);
        /// <summary>
        /// Unity calls OnDestroy when the object is destroyed, so OnUnload runs even if no owner
        /// calls it.
        /// </summary>
        void OnDestroy() => OnUnload();
    }
}
