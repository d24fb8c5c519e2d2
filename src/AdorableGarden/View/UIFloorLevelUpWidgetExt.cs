/*
 * Runs a floor's level-up panel: the level text, a progress bar and star display, the reward for
 * the next star, harvest value and time, and the cost and button state. A single press tick
 * requests one level. A long press starts a coroutine that sends repeated requests at a shrinking
 * interval with a growing step. Each tick works out how many levels the current gold can pay for,
 * up to the garden's max level, and raises a level-up request. Model level-up and gold events
 * refresh the affected parts. The coroutine handle lives on the widget, and StopLevelUp clears it
 * before a new one starts so that only one runs.
 */
using System.Collections;
using DG.Tweening;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View {
	public class UIFloorLevelUpWidgetExt {
		/// <summary>
		/// Stars are shown in groups of five: the star count mod 5 picks the sprite, and the count
		/// divided by 5 picks the colour tier.
		/// </summary>
		private const int MAX_STAR_DISPLAY = 5;

		public static void Initialize(GardenGame game, GardenGameView gameView, UIFloorLevelUpWidget lvlUpWidget, string floorId) {
			// Stop any long-press coroutine left over from a previous floor before rebuilding the
			// panel.
			StopLevelUp(lvlUpWidget);
			lvlUpWidget.cropInfo.Initialize(game, gameView, floorId);
			InitializeProgress(game, gameView, lvlUpWidget);
			InitializeStarRewards(game, gameView, lvlUpWidget);
			InitializeValueAndSpeed(game, gameView, lvlUpWidget);
			InitializeButtonAndCost(game, gameView, lvlUpWidget);
		}

		public static void OnLevelUpButtonPress(GardenGame game, GardenGameView gameView, UIFloorLevelUpWidget lvlUpWidget) {
		}

		public static void OnLevelUpButtonPressTick(GardenGame game, GardenGameView gameView, UIFloorLevelUpWidget lvlUpWidget) {
			// Press ticks are ignored while the long-press coroutine runs, so the two paths do not
			// both request levels.
			if (lvlUpWidget.LevelUpCoroutine == null) {
				HandleLevelUpTick(game, gameView, lvlUpWidget, 1);
			}
		}

		public static void OnLevelUpButtonRelease(GardenGame game, GardenGameView gameView, UIFloorLevelUpWidget lvlUpWidget) {
		}

		public static void OnLevelUpLongPressStart(GardenGame game, GardenGameView gameView, UIFloorLevelUpWidget lvlUpWidget) {
			StopLevelUp(lvlUpWidget);
			lvlUpWidget.LevelUpCoroutine = lvlUpWidget.StartCoroutine(PlayLevelUp(game, gameView, lvlUpWidget));
		}

		public static void OnLevelUpLongPressEnd(GardenGame game, GardenGameView gameView, UIFloorLevelUpWidget lvlUpWidget) {
			StopLevelUp(lvlUpWidget);
		}

		/// <summary>
		/// Runs until stopped from outside. Over the first 1.33 seconds the tick interval eases
		/// from 0.08 s toward 0.01 s along an InQuad curve; at 0.665 s the normalized time is 0.5,
		/// InQuad gives 0.25, and the interval is 0.08 − 0.07 × 0.25 = 0.0625 s. After that, the
		/// levels per tick grow by one every 0.5 s, up to 3.
		/// </summary>
		private static IEnumerator PlayLevelUp(GardenGame game, GardenGameView gameView, UIFloorLevelUpWidget lvlUpWidget) {
			var tickTimeEase = Ease.InQuad;
			var timeToEaseMax = 1.33f;
			var maxTickTime = 0.08f;
			var minTickTime = 0.01f;

			var isTickEaseDone = false;
			var startTime = Time.time;
			var tickTime = maxTickTime;
			var curTick = 0f;

			var lvlDeltaCurr = 1;
			var lvlDeltaMax = 3;

			var lvlUpIncrementTimeGap = 0.5f;
			var lvlUpIncrementTick = lvlUpIncrementTimeGap;

			while (true) {
				if (!isTickEaseDone) {
					var normalizedTime = (Time.time - startTime) / timeToEaseMax;
					// Once past 1, tickTime keeps the last eased value, which is close to the
					// minimum but not always equal to it.
					if (normalizedTime > 1) {
						isTickEaseDone = true;
					} else {
						tickTime = DOVirtual.EasedValue(maxTickTime, minTickTime, normalizedTime, tickTimeEase);
					}
				} else {
					// The step only starts growing after the ease has finished.
					if (lvlUpIncrementTick <= 0) {
						if (lvlDeltaCurr < lvlDeltaMax) {
							lvlDeltaCurr = Mathf.Min(lvlDeltaCurr + 1, lvlDeltaMax);
						}
						lvlUpIncrementTick = lvlUpIncrementTimeGap;
					} else {
						lvlUpIncrementTick -= Time.deltaTime;
					}
				}

				// curTick starts at 0, so the first request fires on the first frame. Because the
				// counter drops by deltaTime, there is at most one request per frame, even when
				// the interval is shorter than a frame.
				if (curTick <= 0) {
					HandleLevelUpTick(game, gameView, lvlUpWidget, lvlDeltaCurr);
					curTick = tickTime;
				} else {
					curTick -= Time.deltaTime;
				}

				yield return null;
			}
		}

		public static void OnModelEventFloorLvlUp(GardenGame game, GardenGameView gameView, UIFloorLevelUpWidget lvlUpWidget, ModelEventFloorLvlUpData eventData) {
			if (lvlUpWidget.FloorId == eventData.floorId) {
				InitializeProgress(game, gameView, lvlUpWidget);
				InitializeValueAndSpeed(game, gameView, lvlUpWidget);
				InitializeButtonAndCost(game, gameView, lvlUpWidget);

				// The bonus text depends only on the old and new levels, so it is shown whether or
				// not there are rewards.
				ShowBonusText(lvlUpWidget, eventData.oldLvl, eventData.newLvl, eventData.rewards);

				// Non-null rewards trigger a rebuild of the reward list for the next star and
				// restart its reveal, stopping any reveal still running.
				if (eventData.rewards != null) {
					if (lvlUpWidget.RewardGainCoroutine != null) {
						lvlUpWidget.StopCoroutine(lvlUpWidget.RewardGainCoroutine);
					}
					InitializeStarRewards(game, gameView, lvlUpWidget);
					lvlUpWidget.RewardGainCoroutine = lvlUpWidget.StartCoroutine(PlayStarRewardGain(lvlUpWidget));
				}
			}
		}

		public static void OnModelEventResourceUpdated(GardenGame game, GardenGameView gameView, UIFloorLevelUpWidget lvlUpWidget, ModelEventResourceUpdatedData eventData) {
			if (eventData.specType == SpecType.RESOURCE_GOLD) {
				InitializeButtonAndCost(game, gameView, lvlUpWidget);
			}
		}

		private static void InitializeProgress(GardenGame game, GardenGameView gameView, UIFloorLevelUpWidget lvlUpWidget) {
			var floor = game.floorManager.GetFloor(lvlUpWidget.FloorId);
			// A missing floor hides the level text and falls back to index 0 for the star math.
			var floorLvlIndex = 0;
			if (floor == null) {
				lvlUpWidget.levelText.gameObject.SetActive(false);
			} else {
				floorLvlIndex = floor.lvl;

				lvlUpWidget.levelText.gameObject.SetActive(true);
				var loc = new StringParamLoc(I2.Loc.ScriptLocalization.Common.LevelNum, floorLvlIndex + 1);
				lvlUpWidget.levelText.SetText(loc);
			}

			var maxGardenLvlIndex = (int)GardenTemplate.GetGardenTemplateById(game.gardenTemplateId).gardenMaxLvlType - 1;
			GardenGameExt.GetCropStars(maxGardenLvlIndex, out var totalStarCount, out _, out _);
			GardenGameExt.GetCropStars(floorLvlIndex, out var curStarCount, out var curMinLvlIndex, out var curMaxLvlIndex);

			if (floorLvlIndex >= maxGardenLvlIndex) {
				lvlUpWidget.progressBar.UpdateMaxValue(1);
				lvlUpWidget.progressBar.UpdateValue(1);
				lvlUpWidget.progressBarFill.SetColor(GetStarColor(1));
			} else {
				// The bar spans the levels in the current star's range; for example, min 10, max
				// 19 and floor 12 give a max of 10 and a value of 3.
				lvlUpWidget.progressBar.UpdateMaxValue(curMaxLvlIndex - curMinLvlIndex + 1);
				lvlUpWidget.progressBar.UpdateValue(floorLvlIndex - curMinLvlIndex + 1);
				lvlUpWidget.progressBarFill.SetColor(GetStarColor(0));
			}

			// Example: 7 current stars give tier 1 and show sprite 2. The total sprite is 4 unless
			// the current tier has reached the last tier, in which case it is the total mod 5; a
			// total of 12 with 11 current gives 2.
			var curStarTier = Mathf.FloorToInt((float)curStarCount / MAX_STAR_DISPLAY);
			var maxStarTier = Mathf.FloorToInt((float)totalStarCount / MAX_STAR_DISPLAY);

			var displayMaxStarCount = MAX_STAR_DISPLAY - 1;
			var displayCurStarCount = curStarCount % MAX_STAR_DISPLAY;
			if (curStarTier >= maxStarTier) {
				displayMaxStarCount = totalStarCount % MAX_STAR_DISPLAY;
			}

			lvlUpWidget.starTotalSelector.SetSpriteIndex(displayMaxStarCount);
			lvlUpWidget.starCurSelector.SetSpriteIndex(displayCurStarCount);
			// Tier 0 uses one colour and every other tier uses the second, as set in GetStarColor.
			lvlUpWidget.starCurSelector.spriteRenderer.SetColor(GetStarColor(curStarTier));
		}

		private static void InitializeStarRewards(GardenGame game, GardenGameView gameView, UIFloorLevelUpWidget lvlUpWidget) {
			var floor = game.floorManager.GetFloor(lvlUpWidget.FloorId);
			var template = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
			// Unlike InitializeProgress, this assumes the floor exists.
			var floorLvlIndex = floor.lvl;

			lvlUpWidget.starRewardInfoPool.ReleaseAll();
			var maxGardenLvlIndex = (int)template.gardenMaxLvlType - 1;
			if (floor.lvl < maxGardenLvlIndex) {
				GardenGameExt.GetCropStars(floorLvlIndex, out var curStarCount, out var curMinLvlIndex, out var curMaxLvlIndex);

				// Show reward for next star
				var rewards = GardenGameExt.GetFloorStarUpReward(game, curStarCount + 1);
				// Null rewards leave the pool empty, since it was already released above.
				if (rewards != null) {
					foreach (var r in rewards) {
						lvlUpWidget.starRewardInfoPool.Get<UIChestInfo>().Initialize(game, gameView, r);
					}
				}
			}
		}

		private static void InitializeValueAndSpeed(GardenGame game, GardenGameView gameView, UIFloorLevelUpWidget lvlUpWidget) {
			IdleNum harvestVal = GardenGameExt.GetCropHarvestValue(game, lvlUpWidget.FloorId);
			lvlUpWidget.uiPrice.Initialize(game, SpecType.RESOURCE_GOLD, harvestVal);

			var secPerHarvest = GardenGameExt.GetCropHarvestSec(game, lvlUpWidget.FloorId);
			// Seconds are shown with at most one decimal: 2.5 shows as "2.5" and 3.0 as "3".
			var loc = new StringParamLoc(I2.Loc.ScriptLocalization.Time.TimeSpan1, secPerHarvest.ToString("0.#"), I2.Loc.ScriptLocalization.Time.TimeSpanSeconds);
			lvlUpWidget.timeText.SetText(loc);
		}

		private static void InitializeButtonAndCost(GardenGame game, GardenGameView gameView, UIFloorLevelUpWidget lvlUpWidget) {
			var floor = game.floorManager.GetFloor(lvlUpWidget.FloorId);
			var gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
			var maxGardenLvlIndex = (int)gardenTemplate.gardenMaxLvlType - 1;
			// At max level the panel shows the max text, hides the cost and disables the button
			// without asking for a cost.
			if (floor.lvl >= maxGardenLvlIndex) {
				lvlUpWidget.maxText.gameObject.SetActive(true);
				lvlUpWidget.uiCost.gameObject.SetActive(false);
				lvlUpWidget.levelUpButton.button.buttonState = ButtonState.DISABLED;
				return;
			}

			lvlUpWidget.maxText.gameObject.SetActive(false);

			IdleNum cost = game.GetFloorLvlUpCost(lvlUpWidget.FloorId);
			lvlUpWidget.uiCost.gameObject.SetActive(true);
			lvlUpWidget.uiCost.Initialize(game, SpecType.RESOURCE_GOLD, cost);

			var gold = game.GetResourceCount(SpecType.RESOURCE_GOLD);
			// Gold equal to the cost is enough to enable the button.
			var didAfford = gold >= cost;

			lvlUpWidget.levelUpButton.button.buttonState = didAfford ? ButtonState.NORMAL : ButtonState.DISABLED;
		}

		private static Color GetStarColor(int tierIndex) {
			switch (tierIndex) {
				case 0: {
					return new Color(0.827f, 0.706f, 0.953f);
				}
				case 1:
				default: {
					return new Color(0.596f, 0.934f, 0.374f);
				}
			}
		}

		private static void ShowBonusText(UIFloorLevelUpWidget lvlUpWidget, int oldLvl, int newLvl, LootChest[] rewards) {
			var oldMul = GardenGameExt.GetCropStarMul(oldLvl);
			var newMul = GardenGameExt.GetCropStarMul(newLvl);

			// Text appears only when the star multiplier changes, and it shows the ratio; for
			// example, 2 to 4 shows "2".
			if (oldMul != newMul) {
				var bonusText = lvlUpWidget.bonusPool.Get<UIText>();
				var multiplier = newMul / oldMul;
				var loc = new StringParamLoc(I2.Loc.ScriptLocalization.AdBoost.BoostValue, ((float)(double)multiplier).ToString("0.#"));
				bonusText.text.SetText(loc);
			}
		}

		private static IEnumerator PlayStarRewardGain(UIFloorLevelUpWidget lvlUpWidget) {
			// The new rewards are hidden first, revealed after 0.5 s, and each one scales up to 1
			// from 0.25 with an OutBack ease.
			foreach (var grp in lvlUpWidget.starRewardInfoPool.GetActiveObjects<CanvasGroup>()) {
				grp.alpha = 0;
			}

			yield return new WaitForSeconds(0.5f);

			var endScale = 1f;
			var duration = 0.25f;

			foreach (var grp in lvlUpWidget.starRewardInfoPool.GetActiveObjects<CanvasGroup>()) {
				grp.alpha = 1;
				grp.transform.DOScale(endScale, duration).From(0.25f, true).SetEase(Ease.OutBack).Play();
			}
		}

		private static void StopLevelUp(UIFloorLevelUpWidget lvlUpWidget) {
			if (lvlUpWidget.LevelUpCoroutine != null) {
				lvlUpWidget.StopCoroutine(lvlUpWidget.LevelUpCoroutine);
				lvlUpWidget.LevelUpCoroutine = null;
			}
		}

		private static void HandleLevelUpTick(GardenGame game, GardenGameView gameView, UIFloorLevelUpWidget lvlUpWidget, int lvlDelta) {
			var floor = game.floorManager.GetFloor(lvlUpWidget.FloorId);
			var maxGardenLvlIndex = (int)GardenTemplate.GetGardenTemplateById(game.gardenTemplateId).gardenMaxLvlType - 1;

			var numCanLevelUp = 0;
			IdleNum totalCost = IdleNum.zero;
			// Adds the costs of each next level and counts a level only while the running total is
			// within current gold. With gold 100 and costs 30, 40 and 50, the totals are 30, 70
			// and 120, so 2 levels are counted. After a level fails, the count stops advancing and
			// the total only grows, so no later level is counted.
			for (var i = 0; i < lvlDelta; i++) {
				// Stops at the max index; for example, a floor at level 48 with max 49 can gain
				// only one level.
				if (floor.lvl + numCanLevelUp + 1 > maxGardenLvlIndex) {
					break;
				}

				totalCost += game.GetFloorLvlUpCost(lvlUpWidget.FloorId, floor.lvl + numCanLevelUp, 1);
				if (game.GetResourceCount(SpecType.RESOURCE_GOLD) >= totalCost) {
					numCanLevelUp++;
				}
			}

			if (numCanLevelUp > 0) {
				gameView.ViewEventFloorLevelUpRequested?.Invoke(EventDataPool.instance.GetViewEventFloorLevelUpRequestedData(lvlUpWidget.FloorId,
					numCanLevelUp));
			} else {
				lvlUpWidget.levelUpButton.StopDetectLongPress();
				OnLevelUpButtonRelease(game, gameView, lvlUpWidget);
			}
		}
	}
}
