/*
 * Opens the daily decor shop overlay. It returns early if the shop is locked or an overlay is
 * already showing. If the controller's open flag is set but no overlay exists, it clears that flag
 * through OnOverlayClose and continues. Before building the overlay it creates a temporary house,
 * and it clears that house again if creation fails. The overlay's destroy callback always reports
 * a close. Initialization failures destroy the overlay and rethrow. The controller is marked open
 * and the overlay is shown only after initialization succeeds.
 */
using System;
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventDecorShopOverlayOpenAIHandler : HouseViewEventAIHandler
{
	private const string OVERLAY_BUNDLE = "meta/dailydecorshop/prefabs";

	private const string OVERLAY_PREFAB = "UIDailyDecorShopOverlay";

	protected override void ExecuteInternal(HouseLogicContext houseContext, EventData myEventData)
	{
		SkyDebug.Log("[HouseViewEventDecorShopOverlayOpenAIHandler].ExecuteInternal");
		if (!Miraren.AdorableGarden.AI.DailyDecorShopController.IsDecorShopUnlocked(houseContext.Game))
		{
			SkyDebug.LogWarning("[HouseViewEventDecorShopOverlayOpenAIHandler] DecorShop is locked; overlay not opened");
			return;
		}
		// The controller flag alone is not trusted; an actual opened overlay instance must also
		// exist for this to count as already open.
		if (Miraren.AdorableGarden.AI.DailyDecorShopController.IsOverlayOpen(houseContext))
		{
			if (global::Miraren.AdorableGarden.View.UIDailyDecorShopOverlayExt.GetOpenedOverlay() != null)
			{
				SkyDebug.Log("[HouseViewEventDecorShopOverlayOpenAIHandler] overlay already open");
				return;
			}
			SkyDebug.LogWarning("[HouseViewEventDecorShopOverlayOpenAIHandler] stale open flag; resetting");
			Miraren.AdorableGarden.AI.DailyDecorShopController.OnOverlayClose(houseContext);
		}
		// The temporary house is created before the overlay that uses it. The failure branch below
		// undoes it.
		houseContext.Game.CreateTempHouse();
		global::Miraren.SkyAssetPrefab prefab = new global::Miraren.SkyAssetPrefab(global::Miraren.AssetLoadType.Bundle, "meta/dailydecorshop/prefabs", "UIDailyDecorShopOverlay");
		global::Miraren.View.OverlaySubView subView = global::MetaManager.instance.view.GetSubView<global::Miraren.View.OverlaySubView>();
		global::Miraren.AdorableGarden.View.UIDailyDecorShopOverlay shopOverlay = subView.Create<global::Miraren.AdorableGarden.View.UIDailyDecorShopOverlay>(prefab);
		if (shopOverlay == null)
		{
			SkyDebug.LogError("[HouseViewEventDecorShopOverlayOpenAIHandler] failed to create UIDailyDecorShopOverlay");
			houseContext.Game.ClearTempHouse();
			return;
		}
		// Subscribed before Initialize, so teardown after a failed Initialize goes through the
		// same close path as a normal close.
		shopOverlay.onDestroy += delegate
		{
			Miraren.AdorableGarden.AI.DailyDecorShopController.OnOverlayClose(houseContext);
		};
		try
		{
			shopOverlay.Initialize(houseContext.Game, houseContext.View);
		}
		catch (Exception)
		{
			SkyDebug.LogError("[HouseViewEventDecorShopOverlayOpenAIHandler] overlay setup failed; tearing it down");
			UnityEngine.Object.Destroy(shopOverlay.gameObject);
			// Rethrows the original exception after teardown, so the caller still sees the failure
			// and OnOverlayOpen and Open are skipped.
			throw;
		}
		// The controller is marked open only once the overlay is fully initialized, just before it
		// is shown.
		Miraren.AdorableGarden.AI.DailyDecorShopController.OnOverlayOpen(houseContext);
		subView.Open(shopOverlay);
	}
}
