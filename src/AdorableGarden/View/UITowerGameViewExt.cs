using System.Collections;
using System.Linq;
using echo17.EnhancedUI.Helpers;
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
	public static class UITowerGameViewExt
	{
		public static void Initialize(
			GardenGame game,
			GardenGameView gameView,
			UITowerGameView towerView,
			EventMediator mediator,
			Vector2Int towerSize)
		{
			towerView.StartCoroutine(PlayInitialize(game, gameView, towerView, mediator, towerSize));

			// The line-0 update that HandleInitialize publishes is handled by the current-line
			// subscription below, which unlocks the first line.
			mediator.Subscribe<ModelEventLineRevealedData>(
				eventData => OnModelLineRevealedEvent(game, gameView, towerView, eventData));

			mediator.Subscribe<ModelEventCurrentLineUpdatedData>(
				eventData => OnModelCurrentLineUpdatedEvent(game, gameView, towerView, eventData));

			mediator.Subscribe<ControllerEventRequestTowerCloseData>(
				eventData => OnControllerRequestCloseEvent(game, gameView, towerView));
		}

		static IEnumerator PlayInitialize(GardenGame game,
			GardenGameView gameView,
			UITowerGameView towerView,
			EventMediator mediator,
			Vector2Int towerSize)
		{
			// The event camera stays off and the canvas stays invisible until the setup below has
			// finished behind the transition.
			towerView.eventCamera.enabled = false;
			towerView.eventCanvasGroup.alpha = 0;

			var animTransition = towerView.anchorScreenTransition.AddOrGetChild<Animator>();
			yield return ViewAnimUtil.WaitForAnimStateTag(animTransition, "IsDisplayed");

			HandleInitialize(game, gameView, towerView, mediator, towerSize);

			towerView.eventCamera.enabled = true;
			towerView.eventCanvasGroup.alpha = 1;

			// The transition is hidden only after setup, and it is unloaded once its animator
			// reports IsHidden.
			animTransition.SetTrigger("Hide");
			yield return ViewAnimUtil.WaitForAnimStateTag(animTransition, "IsHidden");

			towerView.anchorScreenTransition.Unload();
		}

		static void HandleInitialize(GardenGame game,
			GardenGameView gameView,
			UITowerGameView towerView,
			EventMediator mediator,
			Vector2Int towerSize)
		{
			towerView.UITowerGridView.Initialize(game, gameView, towerView, mediator, towerSize);
			towerView.RewardsWidget.Initialize(game, gameView, towerView, mediator);
			InstantiatePetView(game, gameView, towerView);

			// Init bear position frame
			UpdateBearLabelText(towerView.UITowerGridView, 0);

			if (towerView.UITowerGridView.Lines.Length > 0)
			{
				towerView.UITowerGridView.CurrentLineBorder.transform.position = towerView.UITowerGridView.Lines[0].transform.position;
			}

			mediator.Publish(EventDataPool.instance.GetModelEventCurrentLineUpdatedData(0));
		}

		static void InstantiatePetView(GardenGame game, GardenGameView gameView, UITowerGameView towerView)
		{
			// Each missing piece (no active pet event, a template that is not a PetUnitTemplate,
			// no view prefab) silently skips creating the pet view.
			PetEventDef petEventDef = PetEventDef.GetActive();
			if (petEventDef == null)
			{
				return;
			}

			PetUnitTemplate unitTemplate = UnitTemplate.GetUnitById(petEventDef.petTemplateId) as PetUnitTemplate;
			if (unitTemplate == null)
			{
				return;
			}

			var viewPrefab = unitTemplate.GetViewPrefab();
			if (viewPrefab == null)
			{
				return;
			}

			// The instance is parented under PetPlacement, and its local position and scale are
			// reset so it sits on the placement anchor.
			UnitView unitView = viewPrefab.Instantiate<UnitView>();
			unitView.transform.SetParent(towerView.PetPlacement);
			unitView.transform.localPosition = Vector3.zero;
			unitView.transform.localScale = Vector3.one;

			var spritePrefab = unitTemplate.GetSpritePrefab(game.petEventManager.eventPet);
			unitView.SetSprite(spritePrefab);
		}

		public static void OnModelLineRevealedEvent(
			GardenGame game,
			GardenGameView gameView,
			UITowerGameView towerView,
			ModelEventLineRevealedData eventData)
		{
			towerView.StartCoroutine(RevealingSequence(game, gameView, towerView, eventData));
		}

		static IEnumerator RevealingSequence(
			BaseGame game,
			BaseGameView gameView,
			UITowerGameView towerView,
			ModelEventLineRevealedData eventData)
		{
			Vector2Int pickedCoord = eventData.PickedCoord;

			UITowerGridView gridView = towerView.UITowerGridView;
			UITowerGridLineView lineView = gridView.Lines[pickedCoord.y];
			PetTowerGridLineData lineData = eventData.LineData;
			PetTowerGridItemData pickedBoxData = eventData.LineData.Boxes[eventData.PickedCoord.x];
			UITowerGridBoxView pickedBoxView = lineView.Boxes[eventData.PickedCoord.x];

			lineView.DimLayer.SetActive(true);

			// Boxes are handled one at a time: highlight, a 0.03 s pause, loot setup, a full wait
			// on AddLoot for loot boxes, then another 0.03 s. For example, five non-loot boxes
			// take about 0.3 s before the line-revealed view event is published.
			for (int j = 0; j < lineData.Boxes.Count; j++)
			{
				lineView.Boxes[j]?.MyWorldView.PlayHighlight("DoHighlight");
				yield return new WaitForSeconds(0.03f);

				bool isLootBox = lineData.Boxes[j].State == PetTowerGridItemData.States.Loot;

				lineView.Boxes[j].InitializeLoot(game, gameView, towerView, lineData.Boxes[j]);

				if (isLootBox)
				{
					lineView.DimOverlayLoot.gameObject.SetActive(true);
					lineView.DimOverlayLoot.InitializePetItem(game, gameView, pickedBoxData, false);
					lineView.DimOverlayLoot.Follow(pickedBoxView.LootInfo.transform);
					yield return towerView.StartCoroutine(AddLoot(game, gameView, towerView, lineData.Boxes[j]));
				}

				yield return new WaitForSeconds(0.03f);
			}

			// Notify view that the line has been revealed
			towerView
				?.Mediator
				.Publish(EventDataPool.instance.GetViewEventLineRevealedData(eventData.PickedCoord));
		}

		static IEnumerator SpawnLinesUntilFancyOne(
			BaseGame game,
			BaseGameView gameView,
			UITowerGameView towerView,
			int lineId)
		{
			// FirstOrDefault returns the first id in FancyLineIds order that is above lineId, and
			// 0 when there is none; 0 then means the last line is used. For example, with ids {4,
			// 9}, lineId 5 gives 9 and lineId 10 gives Size.y - 1.
			int fancyLinePosition = towerView.FancyLineIds.FirstOrDefault(line => line > lineId);
			if (fancyLinePosition == 0)
			{
				fancyLinePosition = towerView.Size.y - 1;
			}

			// Start boxes appearance first
			Coroutine boxesAppearing = towerView.StartCoroutine(PlayBoxesAppearUntilLine(game, gameView, towerView, lineId, fancyLinePosition));

			// Boxes appear in parallel with the scroll. The wait below adds 0.2 s so the scroll
			// has ended before the bear frame moves to lineId, not to the fancy line.
			float scrollToDataIndexDuration = 0.5f;

			towerView.UITowerGridView.enhancedGrid.JumpToMakeDataIndexFullyViewable(
				fancyLinePosition,
				false,
				null,
				TweenType.immediate,
				0f,
				TweenType.easeInOutCubic,
				scrollToDataIndexDuration);

			// Wait until scroll is done before moving bear to position
			yield return new WaitForSeconds(scrollToDataIndexDuration + 0.2f);

			yield return towerView.StartCoroutine(MoveBearFrame(towerView, towerView.UITowerGridView, towerView.UITowerGridView.Lines[lineId], lineId));

			yield return boxesAppearing; // wait until boxes has reached fancy line
		}

		static IEnumerator PlayBoxesAppearUntilLine(
			BaseGame game,
			BaseGameView gameView,
			UITowerGameView towerView,
			int fromLineId,
			int untilLineId)
		{
			for (int j = fromLineId; j <= untilLineId; j++)
			{
				UITowerGridLineView lineView = towerView.UITowerGridView.Lines[j];
				if (lineView == null)
				{
					continue;
				}

				foreach (UITowerGridBoxView boxView in lineView.Boxes)
				{
					boxView.SetVisible(true);
					yield return new WaitForSeconds(0.02f);
				}
			}
		}

		static IEnumerator ShowWinVFX(UITowerGameView towerView, Vector3 position, int amount)
		{
			return ShowVFX(towerView.WinVFX, position, amount);
		}

		static IEnumerator ShowVFX(ParticleSystem vfx, Vector3 position, int amount = 0)
		{
			if (vfx == null)
			{
				yield break;
			}

			// Emission is capped at 12 particles, so a drop count of 30 emits 12. A count of 0 or
			// less plays the system's own emission instead.
			amount = Mathf.Min(amount, 12);
			vfx.transform.position = position;
			if (amount > 0)
			{
				vfx.Emit(amount); 
			} else
			{
				vfx.Play();
			}
			
			yield return new WaitForSeconds(0.5f);
		}

		public static IEnumerator AddLoot(BaseGame game, BaseGameView gameView, UITowerGameView towerView, PetTowerGridItemData pickedItemData)
		{
			// Takes the first box on the item's line whose state is Loot and uses its position as
			// the origin of the VFX and of the reward fly-up.
			UITowerGridBoxView tmpBox = towerView.UITowerGridView.Lines[pickedItemData.Coord.y]?.Boxes.FirstOrDefault(b => b.Data.State == PetTowerGridItemData.States.Loot);
			if (tmpBox == null)
			{
				yield break;
			}

			if (pickedItemData.Loot == null)
			{
				yield break;
			}

			// Play VFX and SFX
			if (pickedItemData.HasBigIcon)
			{
				// The drop count goes through Standard() and is truncated to int. The VFX
				// coroutine is started but not awaited, so the reward is added without waiting for
				// the particles.
				int winVFXAmount = (int)pickedItemData.Loot.dropCount.Standard();

				towerView.StartCoroutine(UITowerGameViewExt.ShowWinVFX(towerView, tmpBox.transform.position, winVFXAmount));
				AudioTrigger.PlaySound("SFX_PetTower_RewardBig", 0f);
			}
			else
			{
				AudioTrigger.PlaySound("SFX_PetTower_RewardSmall", 0f);
			}

			if (tmpBox != null && pickedItemData.Loot != null)
			{
				towerView.RewardsWidget.AddLoot(
				pickedItemData.Loot,
				tmpBox.transform.position);
			}
		}

		static IEnumerator UnlockNextLine(
			BaseGame game,
			BaseGameView gameView,
			UITowerGameView towerView,
			int nextLineId)
		{
			// There is nothing to unlock past the last row. Below, the first box's visibility
			// stands for the whole line having been spawned.
			if (nextLineId >= towerView.Size.y)
			{
				yield break;
			}

			UITowerGridLineView nextLineView = towerView.UITowerGridView.Lines[nextLineId];
			if (nextLineView == null)
			{
				yield break;
			}

			// Play animation sequence
			if (nextLineView.Boxes[0].IsVisible)
			{
				// Simple case, jump to next line
				yield return towerView.StartCoroutine(MoveBearFrame(towerView, towerView.UITowerGridView, nextLineView, nextLineId));
			}
			else
			{
				// Case Lines are not visible, we show new ones until reaching the end or a fancy line
				yield return towerView.StartCoroutine(SpawnLinesUntilFancyOne(game, gameView, towerView, nextLineId));
			}

			// CurrentLine changes only after the bear frame has reached the line, so the state and
			// the highlight follow the animation.
			towerView.CurrentLine = nextLineId;
			towerView.PlayHighlight(nextLineView);
		}

		static IEnumerator MoveBearFrame(UITowerGameView towerGame, UITowerGridView gridView, UITowerGridLineView line, int lineId)
		{
			// The label updates after the 0.5 s border move ends.
			yield return towerGame.StartCoroutine(gridView.MoveCurrentLineBorderTo(line.transform, 0.5f));
			UpdateBearLabelText(gridView, lineId);
		}

		static void UpdateBearLabelText(UITowerGridView gridView, int lineId)
		{
			// Line numbers are shown 1-based; for example, lineId 0 on a 10-line grid passes 1 and
			// 10 to the localized format.
			gridView.CurrentLineText.text = (string)new StringParamLoc(ScriptLocalization.Pet_Tower.Line, new object[] { lineId + 1, gridView.Lines.Length });
		}

		public static void OnControllerRequestCloseEvent(
			BaseGame game,
			BaseGameView gameView,
			UITowerGameView towerView)
		{
			towerView.RequestClose();
		}

		public static void OnModelCurrentLineUpdatedEvent(
			GardenGame game,
			GardenGameView gameView,
			UITowerGameView towerView,
			EventsData.ModelEventCurrentLineUpdatedData data)
		{
			towerView.StartCoroutine(UnlockNextLine(game, gameView, towerView, data.LineId));
		}
	}
}
