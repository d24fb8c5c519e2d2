/*
 * Keeps a merchant unit in the camp merchant state and opens the purchase orders overlay when the
 * unit is clicked. The click handler uses the context stored by OnUpdate, so at least one update
 * must run before a click is handled.
 */
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.AI
{
	
	public class AIActionCampMerchantController: AIActionController
	{
		/// <summary>
		/// Replaced on every update and read by the click handler to initialize the overlay with
		/// the game and view.
		/// </summary>
		private GameLogicContext context_;
		/// <summary>
		/// Addressables prefab that the overlay controller creates as a new overlay on each click.
		/// </summary>
		private SkyAssetPrefab purchaseOrdersView =
			new SkyAssetPrefab(AssetLoadType.Addressables, "camp/purchaseorder/prefabs", "PurchaseOrdersView");

		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Unit unit)
		{
			context_ = context;

			if (unit.unitState == null || unit.unitState is UnitStateCampMerchant == false)
				unit.SetUnitState(new UnitStateCampMerchant());
		}

		public override void OnViewEventUnitClicked(AIAction action, ViewEventUnitClickedData eventData)
		{
			SkyDebug.LogWarning("[AIActionCampMerchant].OnViewEventUnitClicked");
			var purchaseOrdersViewOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<PurchaseOrdersView>(purchaseOrdersView);

			purchaseOrdersViewOverlay.Initialize(context_.game, context_.view);
			purchaseOrdersViewOverlay.Open();
		}
	}
}
