/*
 * Creates the view for a unit that entered the garden. For events past the first few update
 * frames, it also attaches a highlight effect that follows the unit. PlayVfx is started on the
 * game view rather than yielded, so this handler finishes without waiting for the effect.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
	public class ModelEventUnitEnteredViewHandler : GardenModelEventViewHandler
	{
		protected override IEnumerator PlayInternal(GardenGame gardenGame, GardenGameView gardenGameView, EventData eventData)
		{
			var modelEventUnitEnteredData = (ModelEventUnitEnteredData) eventData;
			if (modelEventUnitEnteredData.unit == null)
			{
				yield break;
			}

			SkyDebug.Log($"[ModelEventUnitEnteredViewHandler].PlayInternal [{modelEventUnitEnteredData.unit.instanceId}] Entered");

			UnitView unitView = gardenGameView.GetSubView<UnitsSubView>().CreateUnitView(gardenGame, gardenGameView,
				modelEventUnitEnteredData.unit, modelEventUnitEnteredData.placementSettings);

			// For updateFrame 0 through 3, the view is created without the effect. The unit view
			// must also carry a UnitViewCtrlEnterVfx controller for the effect to play.
			if (modelEventUnitEnteredData.updateFrame > 3 && unitView.GetUnitViewCtrl<UnitViewCtrlEnterVfx>() != null)
			{
				// Play Unit Reveal
				SkyAssetPrefab vfxPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "units/shared/prefabs", "VFX_UnitHighlight" );
				FollowObject vfx = vfxPrefab.Instantiate<FollowObject>();
				vfx.transform.SetParent(gardenGameView.worldParent);
				vfx.SetTarget(unitView.transform);
				gardenGameView.StartCoroutine(PlayVfx(vfx.gameObject));
			}
		}

		private IEnumerator PlayVfx(GameObject vfx)
		{
			// After three seconds the Hide trigger is set. The loop then runs until Unity reports
			// the effect object destroyed.
			yield return new WaitForSeconds(3f);
			vfx.GetComponent<Animator>().SetTrigger("Hide");

			while (vfx != null)
			{
				yield return null;
			}
		}
	}
}
