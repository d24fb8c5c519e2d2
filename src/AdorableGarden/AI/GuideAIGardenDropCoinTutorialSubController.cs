/*
 * Stages the lounge's first coin drops into the Mama Bear item box so a new player sees income
 * arrive. IsTrigger fires only while that box is empty on a fresh garden. ExecuteGuide drops one
 * coin's worth after a short pause, then hands the remaining drops to a coroutine started on the
 * view, so the guide's own coroutine ends while coins keep arriving. Each drop is worth the crop
 * harvest value of the template's floor at index 1 and comes from the first seat of the Mama Bear
 * table.
 */
using System;
using System.Collections;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIGardenDropCoinTutorialSubController : GuideAISubController
    {
        public const string TUTORIAL_ID = "GardenDropFirstCoins";
        bool isSuccess;
        
        //============================================================================
        public override string GetGuideId()
        {
            return TUTORIAL_ID;
        }

        //============================================================================
        public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            FloorDef floorDef = GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId)
                .GetFloorDefByIndex(1);
            // Besides no running guide, not completed, garden level 0 and no upgrades, the Mama
            // Bear box must hold no items. OnDone does nothing here, so this emptiness check is
            // one that fails once drops have landed.
            return string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId)
                   && !gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId())
                   && gardenContext.Game.gardenLvl == 0
                   && gardenContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.Garden_Upgrades, 0) == 0
                   && gardenContext.Game.IsFloorUnlocked(floorDef.defId) // Lounge needs to be unlocked
                   && gardenContext.Game.floorManager.GetFloor("LoungeFloorDef").itemBoxManager.GetOrAddItemBox("MamaBearItemBox").numItems <= 0
                   && gardenContext.View.IsViewDisplayed
                   && MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>().GetOpenedOverlayCount() == 0; 
        }

        //============================================================================
        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            FloorDef floorDef = GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId)
                .GetFloorDefByIndex(1);
            // One drop's value is the harvest value of the crop on floor index 1, the same floor
            // IsTrigger requires to be unlocked.
            IdleNum harvestValue = gardenContext.Game.GetCropHarvestValue(floorDef.defId);
            ItemBox mamaBearItemBox = gardenContext.Game.floorManager.GetFloor("LoungeFloorDef")
                .itemBoxManager.GetOrAddItemBox("MamaBearItemBox");
            GardenView gardenView = gardenContext.View.GetSubView<GardenSubView>().GardenView;
            PlacementTable table = gardenView.GetPlacementPoint("LoungeFloorDef", LoungeFloorDef.GetMamaBearTablePlacementId()) as PlacementTable;
            PlacementPt seatPt = gardenView.GetPlacementPoint("LoungeFloorDef", table.GetAllTableIds()[0].seatPlacementId);
            // World position of the first table seat, passed to UpdateItemBox as the point the
            // drop comes from.
            Vector2 fromWorldPos = seatPt.GetPositionInWorldSpace();
            yield return new WaitForSeconds(1.5f);
            // Each drop passes the box's current count plus one and current total plus
            // harvestValue, read at the moment of the call.
            gardenContext.Game.UpdateItemBox("LoungeFloorDef", 
                "MamaBearItemBox", mamaBearItemBox.numItems + 1,
                mamaBearItemBox.totalItemValue + harvestValue, fromWorldPos);
            // Started on the view rather than yielded, so ExecuteGuide returns right after the
            // first drop and the remaining drops run alongside whatever follows.
            gardenContext.View.StartCoroutine(ExecuteGuideParallal(gardenContext));
        }

        //============================================================================
        private IEnumerator ExecuteGuideParallal(GardenLogicContext gardenContext)
        {
            // Looks up the same floor, value, box and seat again, since this coroutine has no
            // access to ExecuteGuide's locals.
            FloorDef floorDef = GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId)
                .GetFloorDefByIndex(1);
            IdleNum harvestValue = gardenContext.Game.GetCropHarvestValue(floorDef.defId);
            ItemBox mamaBearItemBox = gardenContext.Game.floorManager.GetFloor("LoungeFloorDef")
                .itemBoxManager.GetOrAddItemBox("MamaBearItemBox");
            GardenView gardenView = gardenContext.View.GetSubView<GardenSubView>().GardenView;
            PlacementTable table = gardenView.GetPlacementPoint("LoungeFloorDef", LoungeFloorDef.GetMamaBearTablePlacementId()) as PlacementTable;
            PlacementPt seatPt = gardenView.GetPlacementPoint("LoungeFloorDef", table.GetAllTableIds()[0].seatPlacementId);
            Vector2 fromWorldPos = seatPt.GetPositionInWorldSpace();
            // The waits add up. Five more drops land 3, 6.75, 11.75, 17.75 and 22.75 seconds after
            // this coroutine starts, which is about 4.5 to 24.25 seconds after the guide began.
            yield return new WaitForSeconds(3f);
            gardenContext.Game.UpdateItemBox("LoungeFloorDef", 
                "MamaBearItemBox", mamaBearItemBox.numItems + 1,
                mamaBearItemBox.totalItemValue + harvestValue, fromWorldPos);
            yield return new WaitForSeconds(3.75f);
            gardenContext.Game.UpdateItemBox("LoungeFloorDef", 
                "MamaBearItemBox", mamaBearItemBox.numItems + 1,
                mamaBearItemBox.totalItemValue + harvestValue, fromWorldPos);
            yield return new WaitForSeconds(5f);
            gardenContext.Game.UpdateItemBox("LoungeFloorDef", 
                "MamaBearItemBox", mamaBearItemBox.numItems + 1,
                mamaBearItemBox.totalItemValue + harvestValue, fromWorldPos);
            yield return new WaitForSeconds(6f);
            gardenContext.Game.UpdateItemBox("LoungeFloorDef", 
                "MamaBearItemBox", mamaBearItemBox.numItems + 1,
                mamaBearItemBox.totalItemValue + harvestValue, fromWorldPos);
            yield return new WaitForSeconds(5f);
            gardenContext.Game.UpdateItemBox("LoungeFloorDef", 
                "MamaBearItemBox", mamaBearItemBox.numItems + 1,
                mamaBearItemBox.totalItemValue + harvestValue, fromWorldPos);
        }

        //============================================================================
        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
        }


    }
}
