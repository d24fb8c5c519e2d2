/*
 * Shows the icon of the crop named by TemplateId through CropInfoIconExt, using the stored game
 * and view.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A crop's icon: its sprite in iconRndr and/or a render of the crop in anchorUiIcon.
    /// </summary>
    public class CropInfoIcon : MonoBehaviour
    {
        public SkyAssetSpriteRenderer iconRndr;
        public RenderToUITargetAnchor anchorUiIcon;
        public string TemplateId;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, string templateId)
        {
            this.game = game;
            this.gameView = gameView;
            // TemplateId is set before OnInitialize, so the icon is built for the new id. Calling
            // OnInitialize on its own rebuilds it for the current id.
            TemplateId = templateId;
            OnInitialize();
        }

        /// <summary>
        /// Looks up the template on every call, so the result follows any change to TemplateId.
        /// </summary>
        public CropTemplate GetCropTemplate() => CropTemplate.GetCropById(TemplateId);

        public void OnInitialize() => CropInfoIconExt.OnInitialize(game, gameView, this);
        public void OnUnload() => CropInfoIconExt.OnUnload(game, gameView, this);
    }
}
