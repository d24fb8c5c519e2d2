/*
 * Builds the garden's stacked floors and the shared pieces sized from them, and tears them down
 * again. OnInitialize creates the lounge floor and then each crop floor above it, places the roof
 * from the total height, resizes the A* grid graph to cover the garden, and registers a UI render
 * for each crop. OnPostInitialize scans that resized graph and only afterwards adds penalties over
 * dynamic obstacles. CropRenderSrcIds is shared by the render setup, the id lookup and OnUnload.
 */
using Pathfinding;
using System.Collections.Generic;
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
	public static class GardenViewExt
	{
		public static void OnInitialize(GardenGame game, GardenGameView gameView, GardenView gardenView)
		{
			GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gardenView.TemplateId);
			gardenView.LoungeFloorView = CreateLoungeFloorView(game, gameView, gardenView, gardenTemplate);
			gardenView.CropFloorViews = new List<FloorView>();
			int floorCount = gardenTemplate.cropFloorDefs.Length;
			for (int i = 0; i < floorCount; i++)
			{
				FloorView floorView = CreateCropFloorView(game, gameView, gardenView, gardenTemplate.cropFloorDefs[i], i);
				gardenView.CropFloorViews.Add(floorView);
			}

			InitializeSideWallAndRoof(gardenView, gardenTemplate);
			InitializePathfinding(gameView, gardenView, gardenTemplate);
			InitializeCropRenders(gameView, gardenView, gardenTemplate);
		}

		public static void OnPostInitialize(GardenGame game, GardenGameView gameView, GardenView gardenView)
		{
			// Scanning first rebuilds the nodes for the size set in InitializePathfinding, and the
			// penalty pass then works on those nodes.
			PathfindingUtil.GetGraphByName(gameView.astarPathGraphName).Scan();
			OnPostInitialize_AddDynamicObjectsPenalty(gameView);
		}

		private static void OnPostInitialize_AddDynamicObjectsPenalty(GardenGameView gameView)
		{
			GridGraph gridGraph = PathfindingUtil.GetGraphByName(gameView.astarPathGraphName);
			string[] dynamicLayer = new string[] { "Impassable-Air" };
			// Only colliders on the Impassable-Air layer count.
			ContactFilter2D contactFilter = new ContactFilter2D{ layerMask = LayerMask.GetMask(dynamicLayer), useLayerMask = true};
            List<Collider2D> results = new List<Collider2D>();
			foreach (GridNodeBase gridNode in gridGraph.nodes)
			{
				// The node's integer position is converted to a world Vector3 and its z is dropped
				// for the 2D overlap test. A walkable node over such a collider stays walkable but
				// gets a penalty, so paths tend to go around it.
				if (gridNode.Walkable && Physics2D.OverlapPoint((Vector2)(Vector3)gridNode.position, contactFilter, results) > 0)
				{
					gridNode.Penalty = 2000u;
				}
			}
		}

		public static void OnUnload(GardenGame game, GardenGameView gameView, GardenView gardenView)
		{
			gardenView.vfxFloorLevelUpPool.ReleaseAll();
			gardenView.vfxItemLevelUpPool.ReleaseAll();

			if (gardenView.LoungeFloorView != null)
			{
                gardenView.LoungeFloorView.Unload();
                gardenView.LoungeFloorView = null;
			}

			if (gardenView.CropFloorViews != null)
			{
				foreach (FloorView floorView in gardenView.CropFloorViews)
				{
                    floorView.Unload();
				}

                gardenView.CropFloorViews.Clear();
			}

            if (gardenView.CropRenderSrcIds != null)
            {
                var renderToUISubView = MetaManager.instance.view.GetSubView<RenderToUISubView>();
                foreach (var entry in gardenView.CropRenderSrcIds)
                {
                    renderToUISubView.Unload(entry.Value);
                }

                // The dictionary is cleared rather than set to null, so GetCropRenderSrcId after
                // an unload returns 0 instead of rebuilding the renders.
                gardenView.CropRenderSrcIds.Clear();
            }
		}

		public static uint GetCropRenderSrcId(GardenGame game, GardenGameView gameView, GardenView gardenView, string floorId)
		{
            // Renders are built lazily if the dictionary was never created.
            if (gardenView.CropRenderSrcIds == null)
            {
                InitializeCropRenders(gameView, gardenView, GardenTemplate.GetGardenTemplateById(gardenView.TemplateId));
            }

            // Keys are crop floor def ids, and any other id gets 0.
            return gardenView.CropRenderSrcIds.ContainsKey(floorId) ? gardenView.CropRenderSrcIds[floorId] : 0;
		}

		private static float GetTotalGardenHeight(GardenView gardenView, GardenTemplate gardenTemplate)
		{
			// With loungeHeight 4, cropFloorHeight 3 and three crop floors, the total is 4 + 3 * 3
			// = 13; loungeY is not included.
			int floorCount = gardenTemplate.cropFloorDefs.Length;
			return gardenView.loungeHeight + gardenView.cropFloorHeight * floorCount;
		}

		private static FloorView CreateLoungeFloorView(GardenGame game, GardenGameView gameView, GardenView gardenView, GardenTemplate gardenTemplate)
		{
			FloorView floorView = gardenTemplate.loungeFloorDef.floorPrefab.Instantiate<FloorView>();
			floorView.transform.SetParent(gardenView.floorParent, false);
			floorView.transform.localPosition = new Vector3(0.0f, gardenView.loungeY, 0.0f);
			floorView.Initialize(game, gameView, gardenTemplate.templateId, gardenTemplate.loungeFloorDef.defId);
			return floorView;
		}

		private static FloorView CreateCropFloorView(GardenGame game, GardenGameView gameView, GardenView gardenView, CropFloorDef cropFloorDef, int floorIndex)
		{
            // Crop floors stack directly above the lounge: with loungeY 0, loungeHeight 4 and
            // cropFloorHeight 3, floor 0 sits at 4 and floor 2 at 10.
            float posY = gardenView.loungeY + gardenView.loungeHeight + gardenView.cropFloorHeight * floorIndex;
			FloorView floorView = cropFloorDef.floorPrefab.Instantiate<FloorView>();
			floorView.transform.SetParent(gardenView.floorParent, false);
			floorView.transform.localPosition = new Vector3(0.0f, posY, 0.0f);
			floorView.Initialize(game, gameView, gardenView.TemplateId, cropFloorDef.defId);
			return floorView;
		}

		private static void InitializeSideWallAndRoof(GardenView gardenView, GardenTemplate gardenTemplate)
		{
            float totalGardenHeight = GetTotalGardenHeight(gardenView, gardenTemplate);
			SkyDebug.LogWarning($"Total garden height : {totalGardenHeight}");
			// Only the roof's y changes, placing it roofExtraY above the garden's total height.
			gardenView.roof.localPosition = new Vector3(gardenView.roof.localPosition.x, totalGardenHeight + gardenView.roofExtraY, gardenView.roof.localPosition.z);
		}

		private static void InitializePathfinding(GardenGameView gameView, GardenView gardenView, GardenTemplate gardenTemplate)
		{
			GridGraph gridGraph = PathfindingUtil.GetGraphByName(gameView.astarPathGraphName);
			if (gridGraph != null)
        	{
            	float gardenScale = gameView.worldParent.localScale.y;
				// The graph adds one more lounge height below the lounge, and everything is scaled
				// by the world parent's y scale.
				float graphHeight = GetTotalGardenHeight(gardenView, gardenTemplate) + gardenView.loungeHeight;
				graphHeight *= gardenScale;
				// graphY is the graph's centre. With scale 1, origin y 0, loungeY 0, loungeHeight
				// 4 and total 13, graphHeight is 17 and the centre is -4 + 8.5 = 4.5, so the graph
				// spans -4 to 13.
				float graphY = gardenView.origin.transform.position.y + (gardenView.loungeY - gardenView.loungeHeight) * gardenScale + graphHeight / 2;

				float nodeSize = gridGraph.nodeSize;
				// graphExtraY is added unscaled before rounding up: 17 with no extra and node size
				// 0.5 gives 34 rows. The width stays as configured.
				int numRows = Mathf.CeilToInt((graphHeight + gardenView.graphExtraY) / nodeSize);
				gridGraph.SetDimensions(gridGraph.Width, numRows, nodeSize);
				gridGraph.center = new Vector3(gridGraph.center.x, graphY, gridGraph.center.z);
        	}
		}

		private static void InitializeCropRenders(GardenGameView gameView, GardenView gardenView, GardenTemplate gardenTemplate)
		{
			if (gardenView.CropRenderSrcIds == null)
            {
                gardenView.CropRenderSrcIds = new Dictionary<string, uint>();
            }

			var renderToUISubView = MetaManager.instance.view.GetSubView<RenderToUISubView>();
			foreach (CropFloorDef cropFloorDef in gardenTemplate.cropFloorDefs)
			{
				CropTemplate cropTemplate = CropTemplate.GetCropById(cropFloorDef.defId);
                // Only crop floors with a crop template of the same id get a render, and ids
                // already registered are skipped, so repeated calls add nothing twice.
                if (cropTemplate != null && 
                    !gardenView.CropRenderSrcIds.ContainsKey(cropFloorDef.defId))
                {
                    // The callback supplies the rendered crop by instantiating the template's
                    // sprite prefab, and the returned id is what OnUnload later passes back to
                    // unload it.
                    uint renderSrcId = renderToUISubView.Render(new RenderToUISettings(0.65f, new Vector2(0f, -0.37f)), () =>
					{
						GameObject crop = cropTemplate.spritePrefab.Instantiate();
						return crop;
					});
                    gardenView.CropRenderSrcIds.Add(cropFloorDef.defId, renderSrcId);
                }
			}
		}
	}
}
