/*
 * Builds and grows the row of crop views on a crop floor. Initialize creates one view for each
 * visible crop at the floor's current level. OnCropEvolve runs on a floor level-up: it refreshes
 * existing views and appends new ones, and plays an animation, an effect and a sound for each crop
 * that changed. The number of visible crops follows the crop tier, capped by the placement slots.
 */
using Miraren.AdorableGarden.Model;
using Miraren.Audio;
using UnityEngine;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class CropSetViewExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, CropSetView cropSetView, PlacementCropSet placementSet, string cropTemplateId)
        {
            Floor floor = game.floorManager.GetFloor(cropTemplateId);
            // The template id doubles as the floor id; an unknown floor leaves the set untouched.
            if (floor == null) return;


            // The list is reused when present and emptied before it is refilled from index 0.
            if (cropSetView.CropViews == null) cropSetView.CropViews = new();
            else cropSetView.CropViews.Clear();

            CropFloorDef cropFloorDef = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId).GetFloorDefById(cropTemplateId) as CropFloorDef;
            int cropTier = cropFloorDef.GetCropTierByFloorLvl(floor.lvl);
            // Each tier adds one crop, starting at one crop for tier 0. Tier 2 with 5 slots gives
            // 3 crops, and tier 6 with 5 slots gives 5.
            int cropCount = Mathf.Min(placementSet.crops.Length, cropTier + 1);
            for (int i = 0; i < cropCount; ++i)
            {
                CropView cropView = CreateCropView(game, gameView, cropSetView, placementSet.crops[i], i);
                cropSetView.CropViews.Add(cropView);
            }
        }

        public static void OnCropEvolve(GardenGame game, GardenGameView gameView, CropSetView cropSetView, int floorLvl)
        {
            CropFloorDef cropFloorDef = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId).GetFloorDefById(cropSetView.TemplateId) as CropFloorDef;            
            int cropTier = cropFloorDef.GetCropTierByFloorLvl(floorLvl);
            int cropCount = Mathf.Min(cropSetView.Placement.crops.Length, cropTier + 1);
            int cropViewsCount = cropSetView.CropViews.Count;
            // Views are only ever added here. An existing view plays Ping only when
            // InitializePlanterAndCrop reports a new planter, and each new view plays Display.
            for (int i = 0; i < cropCount; ++i)
            {
                CropView cropView = null;
                if (i < cropViewsCount)
                {
                    cropView = cropSetView.CropViews[i];
                    if (CropViewExt.InitializePlanterAndCrop(game, gameView, cropView, floorLvl))
                    {
                        cropView.anim.SetTrigger("Ping");
                        ShowLevelUpVfx(gameView, cropView);
                    }
                }
                else
                {
                    cropView = CreateCropView(game, gameView, cropSetView, cropSetView.Placement.crops[i], i);
                    cropView.anim.SetTrigger("Display");
                    cropSetView.CropViews.Add(cropView);
                    ShowLevelUpVfx(gameView, cropView);
                }
            }
        }

        private static CropView CreateCropView(GardenGame game, GardenGameView gameView, CropSetView cropSetView, PlacementCrop placement, int cropIndex)
        {
            CropView cropView = cropSetView.cropViewPrefab.Instantiate<CropView>();
            cropView.transform.SetParent(cropSetView.transform, false);
            // The crop index passed here picks the planter variant in CropViewExt.GetPlanterIndex.
            cropView.Initialize(game, gameView, cropSetView.RoomView as FloorView, placement.ToPlacementSettings(), cropSetView.TemplateId, cropIndex);
            return cropView;
        }

        private static void ShowLevelUpVfx(GardenGameView gameView, CropView cropView)
        {
            GardenSubView gardenSubView = gameView.GetSubView<GardenSubView>();            
            // Unlike the floor effect, this effect is not rate-limited and is placed at the crop's
            // world position.
            var vfx = gardenSubView.GardenView.vfxItemLevelUpPool.Get();
            vfx.transform.position = cropView.transform.position;
            AudioUtil.PlaySound("SFX_ItemUnlocked");
        }
    }
}
