/*
 * Opens an overlay view for a gear or blueprint when an info button is clicked. The equipment id
 * is looked up in the gear manager to choose the view. Gear, or an id that resolves to nothing,
 * opens a gear info view. A blueprint opens a blueprint craft view. The prefab descriptors for
 * both views are created on first use and kept in static fields.
 */
using Miraren;
using Miraren.View;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    #region Initialize

    public static partial class UIGearInfoButtonExt
    {
    }

    #endregion

    #region Event Handles

    public static partial class UIGearInfoButtonExt
    {
        /// <summary>
        /// Intentionally left empty; the button needs no setup beyond its serialized fields.
        /// </summary>
        public static void OnInitialize(GardenGame game, GardenGameView gameView, UIGearInfoButton buttonInfo)
        {

        }

        /// <summary>
        /// Passes the button's template id, instance id and template-only flag straight to
        /// OpenGearInfoView.
        /// </summary>
        public static void OnButtonClick(GardenGame game, GardenGameView gameView, UIGearInfoButton buttonInfo)
        {
            OpenGearInfoView(game, gameView, buttonInfo.TemplateId, buttonInfo.InstanceId, buttonInfo.showTemplateInfoOnly);
        }
    }

    #endregion

    #region Privatness

    #endregion

    #region Callbacks

    #endregion

    #region Helpers

    public static partial class UIGearInfoButtonExt
    {
        /// <summary>
        /// Created on the first open by ??= and reused on later opens. They are shared by every
        /// button, because the fields are static.
        /// </summary>
        private static SkyAssetPrefab GearInfoViewPrefab;
        private static SkyAssetPrefab BlueprintCraftViewPrefab;

        /// <summary>
        /// An unknown gid still shows template info, because a null equipment takes the gear
        /// branch.
        /// </summary>
        public static void OpenGearInfoView(GardenGame game, GardenGameView gameView, string gearTemplateId, long gid, bool showTemplateInfoOnly)
        {
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            GearTemplate template = GearTemplate.GetById(gearTemplateId);
            Equipment equipment = game.gearManager.GetEquipment(gid);
            if (equipment == null || equipment is Gear)
            {
                SkyAssetPrefab infoViewPrefab = GearInfoViewPrefab ??= new SkyAssetPrefab(AssetLoadType.BundleInResource, "gardengame/gear/ui/prefabs", "GearInfoView");
                var view = overlaySubView.Create<GearInfoView>(infoViewPrefab);
                // Shows instance data, such as level, only when an instance exists and
                // template-only display was not asked for. Otherwise the view is built from the
                // template id alone.
                if (showTemplateInfoOnly == false && equipment != null)
                {
                    view.Initialize(game, gameView, gid);
                }
                else
                {
                    view.Initialize(game, gameView, gearTemplateId);
                }
                overlaySubView.Open(view);
            }
            else if (equipment is Blueprint)
            {
                // For blueprints the template-only flag is inverted and passed as one argument;
                // there is no separate template-id path.
                SkyAssetPrefab infoViewPrefab = BlueprintCraftViewPrefab ??= new SkyAssetPrefab(AssetLoadType.BundleInResource, "gardengame/gear/ui/prefabs", "BlueprintCraftView");
                var view = overlaySubView.Create<BlueprintCraftView>(infoViewPrefab);
                view.Initialize(game, gameView, gid, !showTemplateInfoOnly);
                overlaySubView.Open(view);
            }
        }
    }

    #endregion
}
