/*
 * Sets up one garden floor's view and keeps it in step with model events. Initialize takes the
 * floor's origin from the shared garden view and derives draw order from the floor's index in the
 * garden template. It then builds the optional ladder connector, the item box and the props, in
 * that order. A collectible prop is shown only when an unlocked perk on the floor points at it.
 * The level-up handlers later upgrade a prop found through the same PropId-to-array mapping and,
 * unless upgrades are manual, move the camera to show the floor.
 */
using Pathfinding;
using DG.Tweening;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.EventsData;
using Miraren.Util.Config;
using Miraren.Audio;

namespace Miraren.AdorableGarden.View
{
	public static class FloorViewExt
	{
		public static void Initialize(GardenGame game, GardenGameView gameView, FloorView floorView, string gardenTemplateId, string floorDefId)
		{
			// The origin is assigned first because InitializeConnectors parents the ladder under
			// floorView.origin.
			floorView.origin = gameView.GetSubView<GardenSubView>().GardenView.origin;
			floorView.subView.Initialize(game, gameView, floorView);
			floorView.selectableObj.SetIsInteractable(true);

			GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gardenTemplateId);
			FloorDef floorDef = gardenTemplate.GetFloorDefById(floorDefId);
			int floorIndex = gardenTemplate.GetFloorIndex(floorView.FloorId);
			// Floor index 2 gives sorting order 20, so the background group draws at 15, below
			// anything sorted at the floor's own order.
			int sortingOrder = GetFloorSortingOrder(floorIndex);
            floorView.bgSortingGroup.sortingOrder = sortingOrder - 5;
			InitializeMask(floorView.floorMask, floorIndex);
			InitializeConnectors(game, gameView, floorView, floorDef);
			InitializeItemBox(game, gameView, floorView, floorDef);
			InitializeProps(game, gameView, floorView, gardenTemplate, floorDef);
		}

		/// <summary>
		/// Gives the same order as Initialize computes, but looks the template up by the floor
		/// view's own template id instead of a passed one.
		/// </summary>
		public static int GetSortingOrder(GardenGame game, GardenGameView gameView, FloorView floorView)
		{
			GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(floorView.GardenTemplateId);
			int floorIndex = gardenTemplate.GetFloorIndex(floorView.FloorId);
			return GetFloorSortingOrder(floorIndex);
		}

		public static void OnModelEventFloorLvlUp(GardenGame game, GardenGameView gameView, FloorView floorView, ModelEventFloorLvlUpData eventData)
		{
			// Events for other floors are ignored.
			if (eventData.floorId == floorView.FloorId)
			{
				floorView.subView.OnModelEventFloorLvlUp(eventData);
				if (!ConfigUtilExt.IsUpgradeManual())
				{
					GardenCameraControl gardenCameraControl = gameView.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl;
					gardenCameraControl.MakeVisible(floorView.GetBounds());
				}
			}
		}

		public static void OnModelEventFloorPerkLvlUp(GardenGame game, GardenGameView gameView, FloorView floorView, ModelEventFloorPerkLvlUpData eventData)
		{
			if (eventData.floorId != floorView.FloorId)
			{
				return;
			}

			GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(floorView.GardenTemplateId);
            // Perk levels index straight into the list for this spec type: level 0 is perkDefs[0],
            // and each def names the prop it unlocks.
            PerkDef[] perkDefs = gardenTemplate.GetFloorDefById(floorView.FloorId).GetPerkDefBySpecType(eventData.perkSpecType);
			// A level at or past the list's length has no def, so it is only logged and nothing
			// changes.
			if (eventData.newPerkLvl < perkDefs.Length)
			{
				PerkDef perkDef = perkDefs[eventData.newPerkLvl];
                PropView propView = GetPropViewByPropId(floorView, perkDef.propId);
				if (propView != null)
				{
					propView.UpgradeProp();
					// No unlock sound plays while the sky scene is loading.
					if (!MetaManager.instance.skySceneManager.isLoading)
					{
						AudioUtil.PlaySound("SFX_ItemUnlocked");
					}

					if (!ConfigUtilExt.IsUpgradeManual())
					{
						GardenCameraControl gardenCameraControl = gameView.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl;
						gardenCameraControl.MakeVisible(floorView.GetBounds());
					}
				}
				else
				{
                    SkyDebug.LogWarning($"[{nameof(FloorViewExt)}] {nameof(OnModelEventFloorPerkLvlUp)} PropView not found: {string.Format("[{0}, {1}]", eventData.perkSpecType, eventData.newPerkLvl)}");
				}
			}
			else
			{
                SkyDebug.LogWarning($"[{nameof(FloorViewExt)}] {nameof(OnModelEventFloorPerkLvlUp)} Perk lvl too high: {string.Format("[{0}, {1}]", eventData.perkSpecType, eventData.newPerkLvl)}");
			}
		}

		public static void InitializeMask(SpriteMask floorMask, int floorIndex)
		{
			int sortingOrder = GetFloorSortingOrder(floorIndex);
			// The mask's range runs from 5 below to 5 above the floor's order, for example 15 to
			// 25 for index 2.
			floorMask.frontSortingOrder = sortingOrder + 5;
			floorMask.backSortingOrder = sortingOrder - 5;
		}

		public static int GetFloorSortingOrder(int floorIndex)
		{
			// Floors are spaced 10 apart, so index 3 sorts at 30.
			return floorIndex * 10;
		}

		public static PropView GetPropViewByPropId(FloorView floorView, PropId propId)
		{
			// INITIAL ids index initialProps, while every other type, such as the COLLECTIBLE ids
			// built in InitializeProps, indexes newProps. An index outside the chosen array yields
			// null instead of throwing.
			PropView[] propViewList = propId.GetPropType() == PropType.INITIAL ? floorView.initialProps : floorView.newProps;
			return 0 <= propId.index && propId.index < propViewList.Length ? propViewList[propId.index] : null;
		}

		private static void InitializeConnectors(GardenGame game, GardenGameView gameView, FloorView floorView, FloorDef floorDef)
		{
			if (floorDef.ladderPrefab != null)
			{
				ConnectorView ladderView = floorDef.ladderPrefab.Instantiate<ConnectorView>();
                ladderView.transform.SetParent(floorView.origin, false);
                // The ladder goes to the placement point named by the floor def, and its start and
                // end points are then added to the floor's own placement points.
                PlacementPt placementPt = floorView.GetPlacementPoint(floorDef.GetLadderPlacementId());
                ladderView.Initialize(game, gameView, floorView, placementPt.ToPlacementSettings());
                floorView.AddPlacementPoint(ladderView.placementStart);
                floorView.AddPlacementPoint(ladderView.placementEnd);
			}
		}

		private static void InitializeItemBox(GardenGame game, GardenGameView gameView, FloorView floorView, FloorDef floorDef)
		{
			ItemsSubView itemsSubView = gameView.GetSubView<ItemsSubView>();
            itemsSubView.CreateItemBoxView(game, gameView, floorView, floorDef.itemBoxDef);
		}

		private static void InitializeProps(GardenGame game, GardenGameView gameView, FloorView floorView, GardenTemplate gardenTemplate, FloorDef floorDef)
		{
			foreach(PropView propView in floorView.staticProps)
			{
				propView.Initialize(game, gameView, floorView, true);
			}
			
			foreach(PropView propView in floorView.initialProps)
			{
				propView.Initialize(game, gameView, floorView, true);
			}

			Floor floor = game.floorManager.GetFloor(floorView.FloorId);
			for (int i = 0; i < floorView.newProps.Length; i++)
			{
                PropView propView = floorView.newProps[i];
				// The i-th new prop is treated as collectible prop i, which matches how
				// GetPropViewByPropId maps COLLECTIBLE ids back to newProps.
				PropId propId = new PropId(PropType.COLLECTIBLE, i);
				// A new prop that no perk def refers to stays hidden and is logged.
				if (floorDef.GetPerkDefByPropId(propId) != null) 
				{
					bool isDisplay = IsPropUnlocked(i, floor, floorDef);
					propView.Initialize(game, gameView, floorView, isDisplay);
				} 
				else 
				{
					propView.Initialize(game, gameView, floorView, false);
                    SkyDebug.LogWarning($"[{nameof(FloorViewExt)}] {nameof(InitializeProps)} PropView not being used: {propView.name}", propView);
				}
			}
		}

		/// <summary>
		/// Walks every unlocked perk level on the floor: keys are spec type names parsed to
		/// SpecType, values are the unlocked levels. If a spec maps to levels 0 and 1 and the def
		/// at level 1 has propId COLLECTIBLE 3, prop 3 counts as unlocked.
		/// </summary>
		private static bool IsPropUnlocked(int propIndex, Floor floor, FloorDef floorDef)
		{
			PropId propId = new PropId(PropType.COLLECTIBLE, propIndex);
			// A floor with no perksUnlocked has no unlocked props.
			if (floor.perksUnlocked != null)
			{
				foreach (var entry in floor.perksUnlocked)
				{
					var specType = Util.EnumUtil.ParseEnum<SpecType>(entry.Key);
					var perkDefs = floorDef.GetPerkDefBySpecType(specType);
					foreach(var perkLvl in entry.Value)
					{
						// Levels outside the def list are skipped rather than treated as errors.
						if (0 <= perkLvl && perkLvl < perkDefs.Length)
						{
							var perkDef = perkDefs[perkLvl];
							if (perkDef.propId == propId)
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}
	}
}
