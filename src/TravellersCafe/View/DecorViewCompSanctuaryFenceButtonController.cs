/*
 * Shows the sanctuary fence icon as an alert whenever some fairy can be unlocked or upgraded.
 * OnUpdate10FPS counts ticks on the comp and runs UpdateAlert on every tenth tick. The static
 * fairy event handlers reset that count to zero, so the next tick rechecks at once instead of
 * waiting up to a second. A click on the icon is passed to the comp's own decor-click handler.
 */
using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.View
{
	//==================================================
	public class DecorViewCompSanctuaryFenceButtonController : DecorViewCompUIIconController
    {
		public override void OnUpdate10FPS(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			base.OnUpdate10FPS(game, gameView, decorView, comp);

			DecorViewCompSanctuaryFenceButton thisComp = comp as DecorViewCompSanctuaryFenceButton;

			if (thisComp.updateFrameCount % 10 == 0)
			{
				OnUpdate1FPS(game, gameView, decorView, comp);
			}
			thisComp.updateFrameCount++;
		}

		private void OnUpdate1FPS(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			DecorViewCompSanctuaryFenceButton thisComp = comp as DecorViewCompSanctuaryFenceButton;
			UpdateAlert(game, gameView, thisComp);
		}

		protected override void OnButtonClick(Core.CoreGame game, CoreGameView gameView, DecorViewCompUIIcon comp)
		{
			comp.OnViewEventDecorClicked();
		}

		public static void OnModelEventFairyUnlocked(Core.CoreGame game, CoreGameView gameView, DecorViewCompSanctuaryFenceButton comp, ModelEventFairyUnlockedData eventData)
		{
			comp.updateFrameCount = 0;
		}

		public static void OnModelEventFairyShardUpdated(Core.CoreGame game, CoreGameView gameView, DecorViewCompSanctuaryFenceButton comp, ModelEventFairyShardUpdatedData eventData)
		{
			comp.updateFrameCount = 0;
		}

		public static void OnModelEventFairyUpgraded(Core.CoreGame game, CoreGameView gameView, DecorViewCompSanctuaryFenceButton comp, ModelEventFairyUpgradedData eventData)
		{
			comp.updateFrameCount = 0;
		}

		private void UpdateAlert(Core.CoreGame game, CoreGameView gameView, DecorViewCompSanctuaryFenceButton comp)
		{
			bool showAlert = false;

			// Stops at the first fairy that qualifies: unlocked fairies are tested for an upgrade
			// and locked ones for an unlock. An empty shard list leaves showAlert false, so the
			// icon is removed.
			foreach (var item in game.fairyManager.shards)
			{
				if (game.fairyManager.IsFairyUnlocked(item.Key))
				{
					if (game.IsCanUpgradeFairy(item.Key))
					{
						showAlert = true;
						break;
					}
				}
				else
				{
					if (game.IsCanUnlockFairy(item.Key))
					{
						showAlert = true;
						break;
					}
				}
			}

			if (showAlert)
			{
				InstantiateIcon(game, gameView, comp);
			}
			else
			{
				RemoveIcon(game, gameView, comp);
			}

		}
    }
}
