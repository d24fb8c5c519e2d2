/*
 * Keeps a HUD button tied to one crate item in the garden. Initialization scans the garden
 * template's crop floors in order and stores the first crate it finds as a floor id and an
 * instance id on the button. The button is shown only when a crate was found. A click moves the
 * camera to that floor's bounds and then raises the item-pressed view event for the crate; if no
 * floor view exists, it raises the event at once. Drop and remove events from the model keep the
 * stored crate up to date, and an instance id of 0 means no crate is tracked.
 */
using UnityEngine;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View {
	public static class ExtraGardenerHudButtonExt {
		private const string CRATE_TEMPLATE_ID = "CrateItemTemplate";

		public static void OnInitialize(GardenGame game, GardenGameView gameView, ExtraGardenerHudButton hudButton) {
			var gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
			if (gardenTemplate == null) {
				SkyDebug.LogError("[ExtraGardenerHudButtonExt].OnInitialize Not a valid Garden Template");
				return;
			}
			// Reset before scanning so that a crate stored by an earlier call is not kept when no
			// crate is found now.
			hudButton.CrateFloorId = null;
			hudButton.CrateInstanceId = 0;

			foreach (var cropFloorDef in gardenTemplate.cropFloorDefs) {
				var floorId = cropFloorDef.defId;
				var floor = game.floorManager.GetFloor(floorId);
				// The inner break ends the item loop at the first crate, and the check below ends
				// the floor loop, so the earliest crop floor in template order that holds a crate
				// wins.
				foreach (var kv in floor.itemsManager.items) {
					var itemObj = kv.Value;
					if (itemObj.templateId == CRATE_TEMPLATE_ID) {
						hudButton.CrateFloorId = floorId;
						hudButton.CrateInstanceId = itemObj.instanceId;
						break;
					}
				}
				// This relies on a found crate having an instance id above 0; a crate with id 0
				// would look like "not found" and the scan would go on.
				if (hudButton.CrateInstanceId > 0) {
					break;
				}
			}

			if (hudButton.CrateInstanceId > 0) {
				hudButton.button.gameObject.SetActive(true);
			} else {
				hudButton.button.gameObject.SetActive(false);
			}
		}

		public static void OnButtonClick(GardenGame game, GardenGameView gameView, ExtraGardenerHudButton hudButton) {
			// An id of 0 or below means the last scan found no crate, so there is nothing to
			// press.
			if (hudButton.CrateInstanceId <= 0) {
				return;
			}

			var item = game.GetItem(hudButton.CrateInstanceId);
			if (item == null) {
				SkyDebug.LogError($"ExtraGardenerHudButtonExt].OnButtonClick Invalid item: {hudButton.CrateInstanceId}");
				return;
			}

			var gardenView = gameView.GetSubView<GardenSubView>();
			var floorView = gardenView.GardenView.GetFloorView(hudButton.CrateFloorId);
			if (floorView != null) {
				var cameraCtrl = gameView.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl;
				// The pressed event is raised from the MakeVisible completion callback, so it is
				// not sent until the camera call reports back.
				cameraCtrl.MakeVisible(floorView.GetBounds(), DG.Tweening.Ease.Unset, -1, () => {
					gameView.ViewEventItemPressed?.Invoke(EventDataPool.instance.GetViewEventItemPressedData(item.instanceId));
				});
			} else {
				gameView.ViewEventItemPressed?.Invoke(EventDataPool.instance.GetViewEventItemPressedData(item.instanceId));
			}
		}

		public static void OnModelEventItemDropped(GardenGame game, GardenGameView gameView, ExtraGardenerHudButton hudButton, ModelEventItemDroppedData eventData) {
			var item = game.GetItem(eventData.itemInstanceId);
			var itemTemplateId = item?.templateId;
			// If the dropped item no longer resolves, item is null and so is the template id, so
			// the event is ignored.
			if (itemTemplateId == CRATE_TEMPLATE_ID) {
				// When no crate is tracked, a full rescan picks up the dropped crate and also
				// turns the button on.
				if (string.IsNullOrEmpty(hudButton.CrateFloorId)) {
					OnInitialize(game, gameView, hudButton);
				} else if (hudButton.CrateFloorId != eventData.floorId) {
					var gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
					var curFloorIndex = gardenTemplate.GetFloorIndex(hudButton.CrateFloorId);
					var newFloorIndex = gardenTemplate.GetFloorIndex(eventData.floorId);
					// A crate dropped on an earlier floor replaces the tracked one, which matches
					// the scan's preference; for example, tracked at index 2 and dropped at index
					// 0 switches, while a drop at index 3 keeps the current crate.
					if (newFloorIndex < curFloorIndex) {
						hudButton.CrateFloorId = eventData.floorId;
						hudButton.CrateInstanceId = eventData.itemInstanceId;
					}
				}
			}
		}

		public static void OnModelEventItemRemoved(GardenGame game, GardenGameView gameView, ExtraGardenerHudButton hudButton, ModelEventItemRemovedData eventData) {
			var itemTemplateId = eventData.item?.templateId;
			// Any crate removal forces a rescan, because the removed crate may be the tracked one
			// and the next crate, if any, must be found.
			if (itemTemplateId == CRATE_TEMPLATE_ID) {
				OnInitialize(game, gameView, hudButton);
			}
		}
	}
}
