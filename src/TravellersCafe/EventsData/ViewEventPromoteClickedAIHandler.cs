/*
 * Responds to a click on the promote button. When the maximum promote energy is zero or less,
 * promotion runs with no energy check. Otherwise it needs current energy above zero. Without
 * energy, the handler shows a cooldown floating text over the HUD promote button when a new auto
 * promote cannot start, and opens the promote cooldown dialog when one can.
 */
using I2.Loc;


using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.EventsData
{
	public class ViewEventPromoteClickedAIHandler : ViewEventAIHandler
	{
		protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
		{
			ViewEventPromoteClickedData evt = (ViewEventPromoteClickedData)myEventData;

			int resultPromoteCount;

			// A maximum energy of zero or less is treated as having no energy limit, so the
			// promote value is applied straight away.
			if (context.game.GetPromoteMaxEnergy() <= 0)
			{
				resultPromoteCount = context.game.GetPromoteValue();
				context.ai.GetSubController<PromoteSubController>().Promote(resultPromoteCount, true);
				return;
			}

			if (context.game.GetPromoteEnergy() <= 0)
			{
				// The floating text is placed at the promote button's transform position.
				if (!context.game.IsCanStartNewAutoPromote())
				{
					var hudView = context.view.GetSubView<HeadsUpDisplaySubView>();

					UIUtil.AddFloatingText(ScriptLocalization.Promote.CooldownTitle,
						viewportPos: hudView.promoteButton.button.transform.position);
					return;
				}
				// The dialog is loaded from the resources folder and gets the context before it is
				// opened.
				var dialogPrefab = new SkyAssetPrefab(AssetLoadType.ResourceFolder, "headsupdisplay/prefabs", "PromoteCooldownDialog");
				var dialog = UIOverlayController.instance.CreateOverlay<PromoteCooldownDialog>(dialogPrefab);
				dialog.Initialize(context);
				dialog.Open();
				return;
			}

			resultPromoteCount = context.game.GetPromoteValue();
			context.ai.GetSubController<PromoteSubController>().Promote(resultPromoteCount, true);
		}
	}
}
