/*
 * Chooses and applies the planter and crop sprite for one crop view from its floor's level, and
 * reports whether the visuals changed so callers animate only real changes.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;


namespace Miraren.AdorableGarden.View
{
    public static class CropViewExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, CropView cropView, string cropTemplateId)
        {
            Floor floor = game.floorManager.GetFloor(cropTemplateId);
            if (floor == null) return;

            InitializePlanterAndCrop(game, gameView, cropView, floor.lvl); 
        }

        public static bool InitializePlanterAndCrop(GardenGame game, GardenGameView gameView, CropView cropView, int floorLvl)
        {
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
            CropFloorDef cropFloorDef = gardenTemplate.GetFloorDefById(cropView.TemplateId) as CropFloorDef;
            int cropTier = cropFloorDef.GetCropTierByFloorLvl(floorLvl);
            int planterIndex = GetPlanterIndex(cropTier, cropView.CropIndex);
            SkyAssetPrefab planterPrefab = gardenTemplate.planterPrefabs[planterIndex];
            // Comparing against the current planter prefab makes reruns that pick the same planter
            // do nothing and return false; OnCropEvolve relies on this to skip the animation.
            if (planterPrefab != cropView.anchorPlanter.prefab)
            {
                cropView.anchorPlanter.SetPrefab(planterPrefab);

                //init planter
                PlanterView planterView = cropView.anchorPlanter.AddOrGetChild<PlanterView>();

                //init crop
                CropTemplate cropTemplate = CropTemplate.GetCropById(cropView.TemplateId);
                // The crop sprite comes from the crop template with the view's template id, the
                // same id that selects the floor definition above.
                SkyAssetPrefab cropPrefab = cropTemplate.spritePrefab;
                planterView.anchorCrop.SetPrefab(cropPrefab);
                planterView.anchorCrop.AddOrGetChild<CropSprite>().Initialize(cropView);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tiers 0 to 2 always use planter 0. From tier 3 onward, crops with an index up to tier %
        /// 3 get planter 1. For example, tier 4 gives 4 % 3 = 1, so crops 0 and 1 get planter 1 and
        /// crop 2 gets planter 0; tier 6 gives 0, so only crop 0 gets planter 1.
        /// </summary>
        public static int GetPlanterIndex(int cropTier, int cropIndex)
        {            
            if (cropTier < 3) return 0;
            if (cropIndex > cropTier % 3) return 0;
            return 1;
        }
    }
}
