/*
 * Opens the outfit info overlay when an outfit info button is clicked, passing on the button's
 * template id, template-only flag and Outfit. The overlay prefab descriptor is created on first
 * use and cached in a static field shared by every caller.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public static class UIOutfitInfoButtonExt
    {
        /// <summary>
        /// Filled on first use by OpenOutfitInfoView and then kept for all later calls.
        /// </summary>
        private static SkyAssetPrefab OutfitInfoViewPrefab;
        
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIOutfitInfoButton buttonInfo)
        {
            
        }

        public static void OnButtonClick(BaseGame game, BaseGameView gameView, UIOutfitInfoButton buttonInfo)
        {
            OpenOutfitInfoView(game, gameView, buttonInfo.TemplateId, buttonInfo.showTemplateInfoOnly, buttonInfo.Outfit);
        }

        public static void OpenOutfitInfoView(
            BaseGame game,
            BaseGameView gameView,
            string outfitId,
            bool showTemplateInfoOnly = false,
            Outfit outfit = null)
        {
            // The ??= pattern creates the descriptor only while the field is still null.
            var viewPrefab = OutfitInfoViewPrefab ?? (OutfitInfoViewPrefab = new SkyAssetPrefab(AssetLoadType.Addressable, "outfit/ui/prefabs", "OutfitInfoView"));
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // The view is created, then filled with data through Initialize, and only then opened.
            var overlayView = overlaySubView.Create<OutfitInfoView>(viewPrefab);
            overlayView.Initialize(game, gameView, outfitId, showTemplateInfoOnly, outfit);
            overlaySubView.Open(overlayView);
        }
    }
}
