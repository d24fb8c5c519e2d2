using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Pathfinding;
using UnityEngine;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// What the scene's prefab would hold around the garden room: the GardenSubView the room is
        /// built under (GardenSubView.OnInitialize, at Start), the world parent, the items sub view,
        /// and the A* grid that the units path on (GardenView sizes it to the floors; nodes under an
        /// Obstacle collider are unwalkable).
        /// </summary>
        static void CreateGardenRoom(GardenGameView gameView, GardenTemplate gardenTemplate)
        {
            gameView.astarPathGraphName = "GardenGraph";
            GridGraph gridGraph = (GridGraph)gameView.gameObject.AddComponent<AstarPath>().data.AddGraph(typeof(GridGraph));
            gridGraph.name = gameView.astarPathGraphName;
            gridGraph.center = new Vector3(0f, gardenTemplate.GetNumFloors() * 1.5f - 0.5f, 0f);
            gridGraph.SetDimensions(16, gardenTemplate.GetNumFloors() * 3 + 1, 1f);
            gridGraph.collision.mask = LayerMask.GetMask("Obstacle");
            gridGraph.Scan();
            GameObject subViewObject = new GameObject("GardenSubView");
            subViewObject.transform.SetParent(gameView.transform, false);
            GardenSubView gardenSubView = subViewObject.AddComponent<GardenSubView>();
            gardenSubView.roomParent = subViewObject.transform;
            gameView.worldParent = gameView.transform;
            new GameObject("ItemsSubView").AddComponent<ItemsSubView>().transform.SetParent(gameView.transform, false);
        }

        /// <summary>
        /// Once GardenView.Initialize has built the floors from the template, each gets the
        /// placement points its prefab would hold, that the AI looks up (ladder ends, each floor's ladder a step
        /// aside from the one below it, whose head would else be its foot, fly point,
        /// staff spots; in the lounge Mama Bear's table, the sleep spots, the exit, the investor,
        /// the avatars and the battle-pass guest's seat after them, the honey line and the wander area).
        /// Each floor's ceiling is an obstacle, so the floors meet on the A* grid only through their
        /// connectors: a ladder link each way up to the next floor, that walkers take (tag 1), and a
        /// flight link each way between the lounge and each crop floor, that avatars and pets take (tag 2).
        /// </summary>
        static void AddGardenRoomPlacements(GardenView gardenView, GardenTemplate gardenTemplate)
        {
            PlacementPt loungeFly = null;
            for (int i = 0; i < gardenTemplate.GetNumFloors(); i++)
            {
                FloorDef floorDef = gardenTemplate.GetFloorByIndex(i);
                FloorView floorView = i == 0 ? gardenView.LoungeFloorView : gardenView.CropFloorViews[i - 1];
                PlacementPt ladderBot = AddPlacementPt<PlacementPt>(floorView, "PlacementLadderBot", new Vector2(4f + i % 2, 0f));
                PlacementPt ladderTop = AddPlacementPt<PlacementPt>(floorView, "PlacementLadderTop", new Vector2(4f + i % 2, 3f));
                AddPlacementPt<PlacementPt>(floorView, floorDef.GetLadderPlacementId(), new Vector2(4f + i % 2, 0f));
                PlacementPt fly = AddPlacementPt<PlacementPt>(floorView, "PlacementFly", new Vector2(-4f, 0.5f));
                GameObject ceiling = new GameObject("FloorCeiling");
                ceiling.layer = LayerMask.NameToLayer("Obstacle");
                ceiling.transform.SetParent(floorView.transform, false);
                ceiling.transform.localPosition = new Vector3(0f, 2.5f, 0f);
                ceiling.AddComponent<BoxCollider2D>().size = new Vector2(16f, 1f);
                if (i < gardenTemplate.GetNumFloors() - 1)
                {
                    AddNodeLink(ladderBot, ladderTop, 1);
                    AddNodeLink(ladderTop, ladderBot, 1);
                }
                if (i == 0)
                {
                    loungeFly = fly;
                }
                else
                {
                    AddNodeLink(loungeFly, fly, 2);
                    AddNodeLink(fly, loungeFly, 2);
                }
                for (int staffIndex = 0; staffIndex < 4; staffIndex++)
                    AddPlacementPt<PlacementPt>(floorView, floorDef.GetStaffPlacementId(staffIndex), new Vector2(-2f + staffIndex, 0.5f));
                if (i == 0)
                {
                    PlacementTable table = AddPlacementPt<PlacementTable>(floorView, LoungeFloorDef.GetMamaBearTablePlacementId(), new Vector2(0f, 1f));
                    table.tableIds = new[] { new TableIds { seatPlacementId = "PlacementMamaBearSeat", servePlacementId = "PlacementMamaBearServe" } };
                    AddPlacementPt<PlacementPt>(floorView, "PlacementMamaBearSeat", new Vector2(0f, 1f));
                    AddPlacementPt<PlacementPt>(floorView, "PlacementMamaBearServe", new Vector2(1f, 1f));
                    for (int hibernateIndex = 0; hibernateIndex < 10; hibernateIndex++)
                        AddPlacementPt<PlacementPt>(floorView, LoungeFloorDef.GetHibernatePlacementId(hibernateIndex), new Vector2(-3f + hibernateIndex * 0.6f, 2f));
                    AddPlacementPt<PlacementPt>(floorView, LoungeFloorDef.GetExitPlacementId(), new Vector2(6f, 0f));
                    AddPlacementPt<PlacementPt>(floorView, LoungeFloorDef.GetInvestorPlacementId(), new Vector2(2f, 0.5f));
                    PlacementLine honeyLine = AddPlacementPt<PlacementLine>(floorView, LoungeFloorDef.GetHoneyHarvestPlacementId(), new Vector2(-1f, 0.5f));
                    honeyLine.start = AddPlacementPt<PlacementPt>(floorView, "PlacementHoneyHarvestStart", new Vector2(-2f, 0.5f));
                    honeyLine.end = AddPlacementPt<PlacementPt>(floorView, "PlacementHoneyHarvestEnd", new Vector2(0f, 0.5f));
                    GameObject wanderArea = new GameObject("AIWanderArea");
                    wanderArea.layer = LayerMask.NameToLayer("AIWander");
                    wanderArea.transform.SetParent(floorView.transform, false);
                    wanderArea.transform.localPosition = new Vector3(0f, 0.5f, 0f);
                    wanderArea.AddComponent<BoxCollider2D>().size = new Vector2(12f, 2f);
                    AddPlacementPt<PlacementPt>(floorView, LoungeFloorDef.GetMamaBearCoinSourcePlacementId(), new Vector2(0f, 1.5f));
                    AddPlacementPt<PlacementRect>(floorView, LoungeFloorDef.GetOverflowCoinPlacementId(), new Vector2(1f, 0.2f)).size = new Vector2(2f, 0.4f);
                    for (int avatarIndex = 0; avatarIndex <= (int)GreetingType.partyPartner + 1; avatarIndex++)
                        AddPlacementPt<PlacementPt>(floorView, LoungeFloorDef.GetAvatarPlacementId(avatarIndex), new Vector2(-3f + avatarIndex, 0.5f));
                }
                else
                {
                    PlacementCropSet cropSet = AddPlacementPt<PlacementCropSet>(floorView, CropFloorDef.GetCropPlacementId(), new Vector2(0f, 0.5f));
                    PlacementCrop crop = AddPlacementPt<PlacementCrop>(floorView, "PlacementCrop0", new Vector2(0f, 0.5f));
                    crop.harvestLine = AddPlacementPt<PlacementLine>(floorView, "PlacementCropHarvest0", new Vector2(0f, 0.5f));
                    crop.harvestLine.start = AddPlacementPt<PlacementPt>(floorView, "PlacementCropHarvestStart0", new Vector2(-1f, 0.5f));
                    crop.harvestLine.end = AddPlacementPt<PlacementPt>(floorView, "PlacementCropHarvestEnd0", new Vector2(1f, 0.5f));
                    cropSet.crops = new[] { crop };
                    AddPlacementPt<PlacementPt>(floorView, CropFloorDef.GetCropTipPlacementId(), new Vector2(2f, 0.5f));
                    AddPlacementPt<PlacementPt>(floorView, CropFloorDef.GetCropTipSourcePlacementId(), new Vector2(1f, 0.5f));
                }
            }
        }

        static void AddNodeLink(PlacementPt from, PlacementPt to, uint tag)
        {
            NodeLink2 nodeLink = from.gameObject.AddComponent<NodeLink2>();
            nodeLink.end = to.transform;
            nodeLink.pathfindingTag = new PathfindingTag { value = tag };
        }

        static T AddPlacementPt<T>(FloorView floorView, string placementId, Vector2 position) where T : PlacementPt
        {
            T placementPt = new GameObject(placementId).AddComponent<T>();
            placementPt.placementId = placementId;
            placementPt.transform.SetParent(floorView.transform, false);
            placementPt.transform.localPosition = position;
            return placementPt;
        }
    }
}
