/*
 * Drives a special café guest through a click-triggered minigame visit. Each update, OnBuffUpdate
 * advances the unit's state once its AIActionSpecialUnit is running: an empty state becomes
 * wait-for-click, and a click raises the tutorial and pause locks. It then plays an intro dialog
 * if the guest is still locked, and opens a confirm dialog. Accepting starts the game overlay,
 * whose finish runs the reward coroutine; declining goes straight to HandleSpookyLeaves.
 * HandleSpookyLeaves clears the state, marks the action used, counts the visit and releases both
 * locks, so every path after a click should end there.
 */
using I2.Loc;
using Miraren.Ads;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.LiveEvent.GachaPlanes;
using Miraren.TravellersCafe.View.LiveEvent.Spooky;
using Tutorial = Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
	public class BuffSpooky : BuffLimitedVisit
	{
		/// <summary>
		/// Passed to the base constructor as the charge count; GetCDSecByCharges ignores charges
		/// here.
		/// </summary>
		public const int MAX_CHARGES = 3;

		/// <summary>
		/// Copied into each new UnitStateSpookyGame as its game length.
		/// </summary>
		private int totalGameSec = 60;

		public BuffSpooky() : base(14400, MAX_CHARGES)
		{
		}

		/// <summary>
		/// Each guard returns early, so the state moves at most one step per update.
		/// </summary>
		public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
		{
			Unit unit = context.game.GetUnitByInstanceId(unitInstanceId);
			AIUnit aIUnit = context.ai.GetAIUnit(unit.instanceId);
			int aIActionIndexByType = aIUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
			if (aIActionIndexByType < 0)
			{
				return;
			}
			AIActionSpecialUnit aIActionSpecialUnit = aIUnit.GetAIActionByIndex(aIActionIndexByType) as AIActionSpecialUnit;
			if (aIActionSpecialUnit.status == AIActionStatus.NOT_RUNNING)
			{
				return;
			}
			// Returning here lets a later update see the click on the new wait state.
			if (unit.unitState == null)
			{
				unit.SetUnitState(new UnitStateSpecialWaitForClick());
				return;
			}
			// The click branch sets a new state before returning, so it stops matching afterwards
			// and the locks are raised once per click.
			if (unit.unitState is UnitStateSpecialWaitForClick && (unit.unitState as UnitStateSpecialWaitForClick).isClicked)
			{
				context.ai.tutorialAI.IncTutorialLock("BuffSpooky.Game");
				context.ai.IncPauseLock("BuffSpooky.Game");
				if (!context.game.IsGuestUnlocked("SpookySpecialUnitData"))
				{
					// The dialog state is set before the coroutine starts, so updates during the
					// intro do not re-enter this branch.
					unit.SetUnitState(new UnitStateDialog());
					context.view.StartCoroutine(IntroDialog(context, GetIntroDialogSequence(), delegate
					{
						HandleSetStateConfirmationDialog(context, unit);
					}));
				}
				else
				{
					HandleSetStateConfirmationDialog(context, unit);
				}
			}
		}

		private void HandleSetStateConfirmationDialog(GameLogicContext context, Unit unit)
		{
			unit.SetUnitState(new UnitStateSpecialUnitSetup());
			OpenConfirmDialog(delegate
			{
				HandleSetStateSpookyGame(context, unit);
			}, delegate
			{
				HandleSpookyLeaves(context, unit);
			});
		}

		private void HandleSetStateSpookyGame(GameLogicContext context, Unit unit)
		{
			int timesVisitedToday = GetTimesVisitedToday(context.game);
			// Indexed by visits already made today and handed to GeneratePlaneSpawns, so later
			// visits get a smaller value.
			int[] array = new int[6]
			{
				12,
				10,
				10,
				8,
				6,
				6
			};
			// Clamped into 0..5; e.g. 0 visits gives 12, and 7 visits clamps to index 5, giving 6.
			int visitIndex = Mathf.Max(0, timesVisitedToday);
			visitIndex = Mathf.Min(visitIndex, array.Length - 1);
			UnitStateSpookyGame value = new UnitStateSpookyGame
			{
				totalGameSec = totalGameSec,
				planeSpawnData = BuffPlanes.GeneratePlaneSpawns(context.game.Random, array[visitIndex])
			};
			unit.SetUnitState(value);
			OpenGameOverlay(context, unit);
		}

		private void HandleSpookyLeaves(GameLogicContext context, Unit unitOwner)
		{
			// Clearing the state means a later update starts over at wait-for-click if the action
			// runs again.
			unitOwner.SetUnitState(null);
			AIUnit aIUnit = context.ai.GetAIUnit(unitOwner.instanceId);
			int aIActionIndexByType = aIUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
			// If no AIActionSpecialUnit is found, the visit is not counted and the locks raised on
			// click stay held.
			if (aIActionIndexByType >= 0)
			{
				AIActionSpecialUnit aIActionSpecialUnit = aIUnit.GetAIActionByIndex(aIActionIndexByType) as AIActionSpecialUnit;
				aIActionSpecialUnit.isUsed = true;
				aIActionSpecialUnit.status = AIActionStatus.NOT_RUNNING;
				OnUnitVisitDone(context.game);
				context.ai.tutorialAI.DecTutorialLock("BuffSpooky.Game");
				context.ai.DecPauseLock("BuffSpooky.Game");
			}
		}

		/// <summary>
		/// Accepted and rejected callbacks lead to the game or to the guest leaving; the opened
		/// dialog is returned to the caller.
		/// </summary>
		private SpecialGuestConfirmDialog OpenConfirmDialog(System.Action acceptedCallback, System.Action rejectedCallback)
		{
			SpecialGuestConfirmDialog specialGuestConfirmDialog = SpecialGuestViewUtil.InstantiateConfirmDialog(new SkyAssetPrefab(AssetLoadType.BUILD_IN, new string[2]
			{
				"liveevent/staticstore/spooky/prefabs",
				"SpookyGameConfirmDialog"
			}), acceptedCallback, rejectedCallback);
			specialGuestConfirmDialog.Open();
			return specialGuestConfirmDialog;
		}

		public void OpenGameOverlay(GameLogicContext context, Unit unit)
		{
			SkyAssetPrefab skyAssetPrefab = new SkyAssetPrefab(AssetLoadType.BUILD_IN, new string[2]
			{
				"liveevent/staticstore/spooky/prefabs",
				"SpookyGameOverlay"
			});
			SpookyGameOverlay spookyGameOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<SpookyGameOverlay>(skyAssetPrefab, null);
			// The overlay reads the spawn data from the unit's current state, so
			// HandleSetStateSpookyGame must set that state first.
			spookyGameOverlay.Initialize(context.game, context.view, unit.unitState as UnitStateSpookyGame);
			spookyGameOverlay.Open();
			spookyGameOverlay.onGameDone -= delegate(int tokenGained)
			{
				OnGameDone(context, spookyGameOverlay, unit, tokenGained);
			};
			// The finished game reports the tokens gained, which feed the reward coroutine.
			spookyGameOverlay.onGameDone += delegate(int tokenGained)
			{
				OnGameDone(context, spookyGameOverlay, unit, tokenGained);
			};
		}

		private void OnGameDone(GameLogicContext context, SpookyGameOverlay overlay, Unit unit, int tokenGained)
		{
			context.view.StartCoroutine(HandleRewardGain(context, overlay, unit, tokenGained));
		}

		/// <summary>
		/// Virtual so a subclass can supply a different chest for the same token count.
		/// </summary>
		protected virtual LootData.Chest ChestEventToken(int tokenGained)
		{
			return LootData.Chest.ChestEventTokenSpooky(tokenGained);
		}

		/// <summary>
		/// Runs as a coroutine on the view, polling flags once per frame between steps: the collect
		/// dialog, the optional ad, the loot animation, leaving, the fly-up and then the grant.
		/// </summary>
		private IEnumerator HandleRewardGain(GameLogicContext context, SpookyGameOverlay overlay, Unit unit, int tokenGained)
		{
			LootData.Chest finalReward = ChestEventToken(tokenGained);
			bool isDialogDone = false;
			bool isWatchAdSuccess = false;
			SpookyGameOverlayController.OpenCollectRewardsDialog(context.game, context.view, finalReward, delegate
			{
				// Choosing the ad waits for its result before the dialog counts as done; the other
				// callback finishes without the ad.
				context.ai.WatchAd("SpecialGuest_Spooky", SkyAdsCategory.CHRISTMAS, delegate(bool result)
				{
					isWatchAdSuccess = result;
					isDialogDone = true;
				});
			}, delegate
			{
				isDialogDone = true;
			});
			while (!isDialogDone)
			{
				yield return null;
			}
			if (isWatchAdSuccess)
			{
				// A successful ad doubles the drop count, e.g. 5 tokens become 10 before any
				// animation or grant.
				finalReward.dropCount *= (SkyNum)2;
			}
			bool isLootGainDone = false;
			LootGainSubView subView = context.view.GetSubView<LootGainSubView>();
			subView.PlayLootGain(context.game, context.view, finalReward, null, new LootGainSubView.LootGainOverlayOptions(), false, new LootGainSubView.FlyupOptions(), delegate
			{
				isLootGainDone = true;
			});
			while (!isLootGainDone)
			{
				yield return null;
			}
			// The overlay closes and the guest leaves before the optional fly-up plays.
			overlay.Close();
			HandleSpookyLeaves(context, unit);
			if (subView.IsSupportFlyUpLootGain(finalReward))
			{
				isLootGainDone = false;
				subView.PlayFlyUpLootGain(context.view, finalReward, null, new LootGainSubView.FlyupOptions(), delegate
				{
					isLootGainDone = true;
				});
				while (!isLootGainDone)
				{
					yield return null;
				}
			}
			// Loot is granted only after every animation has finished.
			context.game.GrantLoot(finalReward);
		}

		private Tutorial.DialogSequence GetIntroDialogSequence()
		{
			// Five messages alternate between the two speakers; the fourth carries three lines.
			return Tutorial.DialogSequence.Create(Tutorial.DialogMessage.Create("SpookySpecialUnitData", UnitSpeechBubble.Position.LEFT, ScriptLocalization.SpecialGuestDialog_Spooky.A_Frankitstein_Sad), Tutorial.DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.RIGHT, ScriptLocalization.SpecialGuestDialog_Spooky.B_Gardener_TrickOrTreat), Tutorial.DialogMessage.Create("SpookySpecialUnitData", UnitSpeechBubble.Position.LEFT, ScriptLocalization.SpecialGuestDialog_Spooky.C_Frankitstein), Tutorial.DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.RIGHT, ScriptLocalization.SpecialGuestDialog_Spooky.D_Gardener_Giggles, ScriptLocalization.SpecialGuestDialog_Spooky.E_Gardener_Again, ScriptLocalization.SpecialGuestDialog_Spooky.F_Gardener_Hugs), Tutorial.DialogMessage.Create("SpookySpecialUnitData", UnitSpeechBubble.Position.LEFT, ScriptLocalization.SpecialGuestDialog_Spooky.G_Frankitstein_BrotherLikes));
		}

		/// <summary>
		/// Zero cooldown whatever the charge count.
		/// </summary>
		protected override int GetCDSecByCharges(RandomUtil.Generator random, short numCharges)
		{
			return 0;
		}

		private enum SpawnEventCategory
		{
			Plane,
			Special,
			Bomb
		}
	}
}
