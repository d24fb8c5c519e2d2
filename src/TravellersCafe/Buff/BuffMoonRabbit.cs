/*
 * Runs a special guest's recipe quiz. On each update it checks the unit's AIActionSpecialUnit and
 * unit state, and when the waiting guest is clicked it takes tutorial and pause locks, plays an
 * intro dialog if the guest is not yet unlocked, and asks for confirmation. Accepting builds up to
 * three recipe questions (by ingredient, origin and taste) from recipes the player's stars allow.
 * It stores them with a shared per-answer reward in a UnitStateMoonRabbit, then runs coroutines on
 * the view that show each question, judge answers and grant rewards. Declining, quitting after a
 * wrong answer, or finishing all reach HandleMoonRabbitLeaves, which clears the state, completes
 * the AI action and releases the click locks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine; 

using Miraren.Ads;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template; 
using Miraren.TravellersCafe.View; 
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using I2.Loc;
using Miraren.Numeric;

namespace Miraren.TravellersCafe.Buff {

	public class BuffMoonRabbit : BuffSpecialUnit {
		
		/// <summary>
		/// Tint applied to the attribute name (ingredient, origin or taste) that is inserted into
		/// each request line.
		/// </summary>
		Color lineHighlightColor = new Color(0.506f, 1f, 0.871f);

		/// <summary>
		/// Request templates for the three question kinds; each generator picks one at random and
		/// wraps the highlighted attribute name into it. The ScriptLocalization values are read
		/// once, when the buff is constructed.
		/// </summary>
		public string[] nationalityLines = new string[] {
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Nationality_Strict,
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Nationality_Sol,
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Nationality_Full
		};
		public string[] tasteLines = new string[] {
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Taste_Dream,
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Taste_SpinClass,
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Taste_FiveStars
		};
		public string[] ingredientLines = new string[] {
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Ingredients_Eons,
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Ingredients_Secret,
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Ingredients_Eclipse
		};
		/// <summary>
		/// Feedback lines: one entry is picked at random after a right answer and shown in the
		/// dialog; the incorrect set is used after a wrong answer.
		/// </summary>
		public string[] correctLines = new string[] {
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Correct_Yum,
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Correct_Delightful,
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Correct_Divine
		};
		public string[] incorrectLines = new string[] {
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Wrong_Yuck,
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Wrong_Ewww,
			ScriptLocalization.SpecialGuestDialog_MoonRabbit.Wrong_Nah
		};
		public BuffMoonRabbit() : base() {

			
		}

		/// <summary>
		/// Per-update state machine for the guest. A null state arms it by waiting for a click. A
		/// click takes both locks and moves the unit out of UnitStateSpecialWaitForClick, so the
		/// clicked branch runs only once per click. Nothing happens once the special-unit action is
		/// missing or complete.
		/// </summary>
		public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime) {
			
			var unit = context.game.GetUnitByInstanceId(unitInstanceId);
			var aiUnit = context.ai.GetAIUnit(unit.instanceId);
			var index = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
			if (index < 0) { return; }
			// HandleMoonRabbitLeaves sets the state back to null; this completion check stops the
			// null branch below from re-arming the guest after it has left.
			if (aiUnit.GetAIActionByIndex(index) is AIActionSpecialUnit aiAction && aiAction.status == AIActionStatus.Complete) { return; }

			if (unit.unitState == null) {
				unit.SetUnitState(new UnitStateSpecialWaitForClick());
			} else if (unit.unitState is UnitStateSpecialWaitForClick state) {
				if (state.isClicked) {
					// These locks use the same key as the matching Dec calls in
					// HandleMoonRabbitLeaves, so every path that ends the encounter must go
					// through that method.
					context.ai.tutorialAI.IncTutorialLock("BuffMoonRabbit.Game");
					context.ai.IncPauseLock("BuffMoonRabbit.Game");

					// The intro dialog plays only before the guest is unlocked. UnitStateDialog
					// replaces the clicked state so later updates do nothing while the coroutine
					// runs, and its callback continues to the confirmation.
					if (!context.game.IsGuestUnlocked("MoonRabbitSpecialUnitData")) {
						unit.SetUnitState(new UnitStateDialog());
						context.view.StartCoroutine(
							IntroDialog(context, GetIntroDialogSequence(), () => HandleSetStateConfirmationDialog(context, unit))
						);
					} else {
						HandleSetStateConfirmationDialog(context, unit);
					}
				}
			}
		}

		/// <summary>
		/// Moves the unit to the setup state, then opens the confirm prefab: the first callback
		/// starts the quiz, the second sends the guest away.
		/// </summary>
		private void HandleSetStateConfirmationDialog(GameLogicContext context, Unit unit) {
			unit.SetUnitState(new UnitStateSpecialUnitSetup());

			var pfConfirmDialog = new SkyAssetPrefab(AssetLoadType.BootedProject, "units/specialguests/moonrabbit/prefabs", "MoonRabbitConfirmDialog");
			var confirmDialog = SpecialGuestViewUtil.InstantiateConfirmDialog(pfConfirmDialog,
				() => { HandleSetStateMoonRabbitGame(context, unit); },
				() => { HandleMoonRabbitLeaves(context, unit); }
			);
			confirmDialog.Open();
		}

		/// <summary>
		/// The intro dialog alternates between the promoter on the left and the guest on the right;
		/// the fourth message carries three guest lines.
		/// </summary>
		private DialogSequence GetIntroDialogSequence() {
			return DialogSequence.Create(
				DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.SpecialGuestDialog_MoonRabbit.A_PromoterFamiliar),
				DialogMessage.Create("MoonRabbitSpecialUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.SpecialGuestDialog_MoonRabbit.B_MoonRabbitNot),
				DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.SpecialGuestDialog_MoonRabbit.C_PromoterMention),
				DialogMessage.Create("MoonRabbitSpecialUnitData", UnitSpeechBubble.Position.Right,
					ScriptLocalization.SpecialGuestDialog_MoonRabbit.D_MoonRabbitBrightly,
					ScriptLocalization.SpecialGuestDialog_MoonRabbit.E_MoonRabbitBurger,
					ScriptLocalization.SpecialGuestDialog_MoonRabbit.F_MoonRabbitSalad
				),
				DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.SpecialGuestDialog_MoonRabbit.G_PromoterTrash)
			);
		}
		
		/// <summary>
		/// Ends the encounter. It clears the unit state and marks the special-unit action used and
		/// complete, which makes OnBuffUpdate return early from then on. It also releases the
		/// tutorial and pause locks taken when the guest was clicked.
		/// </summary>
		private void HandleMoonRabbitLeaves(GameLogicContext context, Unit unitOwner) {
			
			unitOwner.SetUnitState(null);
			
			var aiUnit = context.ai.GetAIUnit(unitOwner.instanceId);
			var index = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
			if (index < 0) { return; }
			var action = aiUnit.GetAIActionByIndex(index) as AIActionSpecialUnit;
			action.isUsed = true;
			action.status = AIActionStatus.Complete;

			context.ai.tutorialAI.DecTutorialLock("BuffMoonRabbit.Game");
			context.ai.DecPauseLock("BuffMoonRabbit.Game");
		}

		#region UnitState Handlers

		/// <summary>
		/// The Moon Rabbit puzzle game.
		/// Set UnitState to UnitStateMoonRabbit.
		/// </summary>
		private void HandleSetStateMoonRabbitGame(GameLogicContext context, Unit unit) {
			// Picks the reward kind. Rolls up to 50 give flour at a fixed 500 per correct answer.
			// Other rolls give acorns worth 10% of the AcornsPerSecond perk value, rounded; for
			// example, 2400 per second gives 240 per answer.
			var random = context.game.Random.Range(0, 100);
			LootData.Chest totalRewardChest = null;
			LootData.Chest rewardChest = null;
			if (random <= 50) {
				totalRewardChest = LootData.Chest.ChestIngredientFlour(0);
				rewardChest = LootData.Chest.ChestIngredientFlour(500);
			} else {
				totalRewardChest = LootData.Chest.ChestAcorn(0);
				rewardChest = LootData.Chest.ChestAcorn((context.game.CountPerkValue(SpecType.AcornsPerSecond) * SkyNumUtil.Percent(10)).RoundToLong());
			}

			// totalRewards starts at a drop count of 0 and grows by each correct answer's reward.
			// Every request receives the same rewardChest instance.
			var unitState = new UnitStateMoonRabbit {
				isNameRevealed = false,
				totalRewards = totalRewardChest,
				foodRequests = GetFoodRequests(context, rewardChest),
				curRequestIndex = 0
			};
			unit.SetUnitState(unitState);

			context.view.StartCoroutine(HandleMoonRabbitGame(context, unit));
		}

		/// <summary>
		/// Main quiz coroutine. It opens the request dialog, pauses 1.5 s, and then shows and
		/// judges requests until all are answered or the dialog closes. Rewards are collected and
		/// the guest leaves only if the dialog is still open.
		/// </summary>
		private IEnumerator HandleMoonRabbitGame(GameLogicContext context, Unit unit) {
			var unitState = unit.unitState as UnitStateMoonRabbit;

			// open dialog
			var pfOvDialog = new SkyAssetPrefab(AssetLoadType.BootedProject, "units/specialguests/moonrabbit/prefabs", "MoonRabbitRequestDialog");
			var requestDialog = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<SpecialGuestMoonRabbitRequestDialog>(pfOvDialog, null, true, null);
			SpecialGuestMoonRabbitRequestDialogController.Initialize(context.game, context.view, requestDialog);
			requestDialog.Open();

			yield return new WaitForSeconds(1.5f);

			// submit food requests
			while (requestDialog.isOpen && unitState.curRequestIndex < unitState.foodRequests.Length) {
				SpecialGuestMoonRabbitRequestDialogController.SetFoodRequest(context.game, context.view, requestDialog, unitState.curRequestIndex, 
					unitState.foodRequests[unitState.curRequestIndex], unitState.isNameRevealed); // set or refresh request
				// Polls once per frame until the dialog reports that the select button was
				// clicked.
				while (!requestDialog.isSelectButtonClicked) {
					yield return null;
				}

				yield return OnChooseAnswer(context, unit, requestDialog);
			}
			// collect rewards
			if (!requestDialog.isOpen) { yield break; }
			yield return CollectRewards(context, unit, requestDialog);

			// unit leaving
			HandleMoonRabbitLeaves(context, unit);
		}

		/// <summary>
		/// Currently selecting an answer. Evaluate answer and give feedback accordingly.
		/// </summary>
		IEnumerator OnChooseAnswer(GameLogicContext context, Unit unit, SpecialGuestMoonRabbitRequestDialog requestDialog) {
			// Judges the dialog's selected answer against the current request, then waits until
			// the player can continue.
			var unitState = unit.unitState as UnitStateMoonRabbit;
			if (unitState == null) { yield break; }

			var answerIndex = requestDialog.answerIndex;
			SkyDebug.Log($"[BuffMoonRabbit].OnChooseAnswer: {answerIndex}");

			var curRequestIndex = unitState.curRequestIndex;
			var curRequest = unitState.foodRequests[curRequestIndex];
			// Right answer: adds the reward's drop count to the running total, advances to the
			// next request, and blocks input for the 1.5 s feedback display.
			if (curRequest.answerIndex == answerIndex) { // correct answer
				var reward = curRequest.reward;
				unitState.totalRewards.dropCount += reward.dropCount;
				unitState.curRequestIndex++;

				SpecialGuestMoonRabbitRequestDialogController.OnAnswerCorrect(context, requestDialog, curRequestIndex, answerIndex,
					curRequest.reward, correctLines[UnityEngine.Random.Range(0, correctLines.Length)]);
				TutorialSubViewController.StartInputLock();
				yield return new WaitForSeconds(1.5f);
				TutorialSubViewController.EndInputLock();

				// Shows the next request right away when one remains; the outer loop sets it again
				// before waiting for the next selection.
				if (unitState.curRequestIndex < unitState.foodRequests.Length) {
					SpecialGuestMoonRabbitRequestDialogController.SetFoodRequest(context.game, context.view, requestDialog, unitState.curRequestIndex, 
						unitState.foodRequests[unitState.curRequestIndex], unitState.isNameRevealed); // set or refresh request
				}
			} else { // wrong answer
				// Records the wrong pick on the request itself, so the flag persists when the same
				// request is shown again.
				curRequest.isChosen[answerIndex] = true;

				var speechText = incorrectLines[UnityEngine.Random.Range(0, correctLines.Length)];
				SpecialGuestMoonRabbitRequestDialogController.OnAnswerWrong(requestDialog, answerIndex, unitState.isNameRevealed, speechText);

				// Waits for one of two choices. The hint button plays an ad: success reveals names
				// and returns to the same request, and failure repeats the wrong-answer feedback
				// and keeps waiting. The quit button closes the dialog and ends the encounter.
				bool isDoneButtonClicked = false;
				while (!isDoneButtonClicked) {
					yield return null;

					if (requestDialog.isShowHintButtonClicked) { // try again
						bool isWatchingAd = true;
						context.ai.WatchAd("MoonRabbitTryAgain", SkyAdsCategory.OfflineEarningDouble, (result) => {
							if (result) {
								unitState.isNameRevealed = true;
								isDoneButtonClicked = true;
							} else { // ad didn't record
								SpecialGuestMoonRabbitRequestDialogController.OnAnswerWrong(requestDialog, answerIndex, unitState.isNameRevealed, speechText);
							}
							isWatchingAd = false;
						});
						// Suspends until the ad callback has run, so the next frame's button check
						// sees the ad's result.
						while (isWatchingAd) {
							yield return null;
						}
					} else if (requestDialog.isQuitButtonClicked) { // quit
						isDoneButtonClicked = true;
						// Closing the dialog makes HandleMoonRabbitGame's loop exit and skip
						// reward collection.
						requestDialog.Close();
						HandleMoonRabbitLeaves(context, unit);
					}
				}

				// loop back to request screen
			}
		}

		/// <summary>
		/// Waits for the player to choose doubled or plain rewards, then grants each request's
		/// reward and closes the dialog after a 2 s pause.
		/// </summary>
		IEnumerator CollectRewards(GameLogicContext context, Unit unit, SpecialGuestMoonRabbitRequestDialog requestDialog) {
			var unitState = unit.unitState as UnitStateMoonRabbit;
			if (unitState == null) { yield break; }

			SpecialGuestMoonRabbitRequestDialogController.OnWaitToCollectRewards(requestDialog);
			
			bool isDoneButtonClicked = false;
			bool isDoubleRewards = false;

			// wait until player taps on double rewards or collect button
			while (!isDoneButtonClicked) {
				yield return null;

				// The hint button here offers a doubling ad; the wait loop ends whatever the ad
				// result, and only a successful ad doubles the rewards.
				if (requestDialog.isShowHintButtonClicked) {
					isDoneButtonClicked = true;

					// wait until ad finished
					var isWatchingAd = true;
					context.ai.WatchAd("MoonRabbitDoubleRewards", SkyAdsCategory.OfflineEarningDouble, (result) => {
						if (result) { isDoubleRewards = true; }
						isWatchingAd = false;
					});
					while (isWatchingAd) {
						yield return null;
					}
				} else if (requestDialog.isQuitButtonClicked) {
					isDoneButtonClicked = true;
				}
			}

			// lift up rewards
			TutorialSubViewController.StartInputLock();
			var lootGainView = context.view.GetSubView<LootGainSubView>();
			// Each request's shared reward is copied before doubling so the shared chest is not
			// changed. For example, 240 acorns doubled becomes 480 per request, or 1440 across
			// three requests.
			for (var i = 0; i < unitState.foodRequests.Length; i++) {
				var reward = new LootData.Chest(unitState.foodRequests[i].reward);
				if (isDoubleRewards) { reward.dropCount = reward.dropCount * 2; }

				// Rewards that can animate fly up from the matching rewardViews entry and are
				// granted when the animation finishes; others are granted immediately. rewardViews
				// must line up with the foodRequests indices.
				if (lootGainView.IsSupportFlyUpLootGain(reward.specType)) {
					lootGainView.PlayFlyUpLootGain(context.view, reward, null,
						new LootGainSubView.FlyupOptions(requestDialog.rewardViews[i].transform.position), () => {
							context.game.GrantLoot(reward);
						}
					);
				} else {
					context.game.GrantLoot(reward);
				}
			}

			// Gives fly-up animations time to finish before the dialog closes and input unlocks.
			yield return new WaitForSeconds(2);
			requestDialog.Close();
			TutorialSubViewController.EndInputLock();
		}
		#endregion

		#region Question Generator

		/// <summary>
		/// Builds one request of each kind from the same eligible recipe list and shuffles their
		/// order. Generators return null when they cannot form a question, and those entries are
		/// removed, so the result can hold fewer than three requests.
		/// </summary>
		private UnitStateMoonRabbit.FoodRequest[] GetFoodRequests(GameLogicContext context, LootData.Chest rewardInstance) {
			var requests = new List<UnitStateMoonRabbit.FoodRequest>();

			var eligibleRecipes = GetAllEligibleRecipes(context);
			requests.Add(GenerateIngredientRequest(context, rewardInstance, eligibleRecipes));
			requests.Add(GenerateNationalityRequest(context, rewardInstance, eligibleRecipes));
			requests.Add(GenerateTasteRequest(context, rewardInstance, eligibleRecipes));
			requests = requests.ShuffleList(context.game.Random);

			var i = 0;
			while (i < requests.Count) {
				if (requests[i] == null) {
					requests.RemoveAt(i);
				} else {
					i++;
				}
			}
			return requests.ToArray();
		}

		/// <summary>
		/// Picks a random ingredient that occurs among the eligible recipes. A shuffled scan then
		/// takes the first recipe with that ingredient as the answer and the first two recipes
		/// without it as distractors. It returns null when either is missing, for example when
		/// every eligible recipe shares one ingredient.
		/// </summary>
		private UnitStateMoonRabbit.FoodRequest GenerateIngredientRequest(GameLogicContext context, LootData.Chest reward, List<string> eligibleRecipes) {
			// collect all existing ingredient types
			var ingredients = new HashSet<Template.Ingredient>();
			foreach (var recipeId in eligibleRecipes) {
				var recipe = CafeRecipeData.GetRecipeById(recipeId);
				if (!ingredients.Contains(recipe.ingredient)) { ingredients.Add(recipe.ingredient); }
			}

			// Only the local list is reassigned to the shuffled copy, so the answer and
			// distractors vary between runs.
			eligibleRecipes = eligibleRecipes.ShuffleList(context.game.Random, -1);

			// find the correct answer ingredient from array
			var answerIngredient = ingredients.ToList()[context.game.Random.Range(0, ingredients.Count)];

			string correctAnswer = null;
			var incorrectAids = new List<string>();
			for (var i = 0; i < eligibleRecipes.Count; i++) {
				// Stops once one answer and two distractors are found; later answer matches are
				// skipped so only the first is used.
				if (correctAnswer != null && incorrectAids.Count >= 2) { break; }
				CafeRecipeData recipe = CafeRecipeData.GetRecipeById(eligibleRecipes[i]);

				if (recipe.ingredient == answerIngredient) {
					if (correctAnswer == null) { correctAnswer = recipe.templateId; }
					continue;
				} else if (incorrectAids.Count < 2) { incorrectAids.Add(eligibleRecipes[i]); }
			}
			if (correctAnswer == null || incorrectAids.Count != 2) {
				SkyDebug.LogError("[BuffMoonRabbit].GenerateIngredientRequest: Invalid recipe generation");
				return null;
			}

			// create food request
			var request = new UnitStateMoonRabbit.FoodRequest();

			// inject correct answer to incorrect ids
			var answerIndex = context.game.Random.Range(0, incorrectAids.Count + 1);
			if (answerIndex == incorrectAids.Count) {
				incorrectAids.Add(correctAnswer);
			} else {
				incorrectAids.Insert(answerIndex, correctAnswer);
			}

			request.recipeIds = incorrectAids.ToArray();
			request.answerIndex = (short) answerIndex;
			// One wrong-pick flag per option, filled in by OnChooseAnswer.
			request.isChosen = new bool[incorrectAids.Count];
			request.requestLine = new StringParamLoc(ingredientLines[context.game.Random.Range(0, ingredientLines.Length)],
				new StringParamLoc(answerIngredient.GetName(), lineHighlightColor)
			);
			request.reward = reward;
			return request;
		}

		/// <summary>
		/// Same algorithm as GenerateIngredientRequest, keyed on recipe origin instead of
		/// ingredient.
		/// </summary>
		private UnitStateMoonRabbit.FoodRequest GenerateNationalityRequest(GameLogicContext context, LootData.Chest reward, List<string> eligibleRecipes) {
			// collect all existing nationality types
			var origins = new HashSet<Template.Origin>();
			foreach (var recipeId in eligibleRecipes) {
				var recipe = CafeRecipeData.GetRecipeById(recipeId);
				if (!origins.Contains(recipe.origin)) { origins.Add(recipe.origin); }
			}

			eligibleRecipes = eligibleRecipes.ShuffleList(context.game.Random, -1);

			// find the correct answer nationality from array
			var answerNationality = origins.ToList()[context.game.Random.Range(0, origins.Count)];

			string correctAnswer = null;
			var incorrectAids = new List<string>();
			for (var i = 0; i < eligibleRecipes.Count; i++) {
				if (correctAnswer != null && incorrectAids.Count >= 2) { break; }
				CafeRecipeData recipe = CafeRecipeData.GetRecipeById(eligibleRecipes[i]);

				if (recipe.origin == answerNationality) {
					if (correctAnswer == null) { correctAnswer = recipe.templateId; }
					continue;
				} else if (incorrectAids.Count < 2) { incorrectAids.Add(eligibleRecipes[i]); }
			}
			if (correctAnswer == null || incorrectAids.Count != 2) {
				SkyDebug.LogError("[BuffMoonRabbit].GenerateNationalityRequest: Invalid recipe generation");
				return null;
			}

			// create food request
			var request = new UnitStateMoonRabbit.FoodRequest();

			// inject correct answer to incorrect ids
			var answerIndex = context.game.Random.Range(0, incorrectAids.Count + 1);
			if (answerIndex == incorrectAids.Count) {
				incorrectAids.Add(correctAnswer);
			} else {
				incorrectAids.Insert(answerIndex, correctAnswer);
			}

			request.recipeIds = incorrectAids.ToArray();
			request.answerIndex = (short) answerIndex;
			request.isChosen = new bool[incorrectAids.Count];
			request.requestLine = new StringParamLoc(nationalityLines[context.game.Random.Range(0, nationalityLines.Length)],
				new StringParamLoc(answerNationality.GetName(), lineHighlightColor)
			);
			request.reward = reward;
			return request;
		}

		/// <summary>
		/// Same algorithm as GenerateIngredientRequest, keyed on recipe taste instead of
		/// ingredient.
		/// </summary>
		private UnitStateMoonRabbit.FoodRequest GenerateTasteRequest(GameLogicContext context, LootData.Chest reward, List<string> eligibleRecipes) {
			// collect all existing taste types
			var tastes = new HashSet<Template.Taste>();
			foreach (var recipeId in eligibleRecipes) {
				var recipe = CafeRecipeData.GetRecipeById(recipeId);
				if (!tastes.Contains(recipe.taste)) { tastes.Add(recipe.taste); }
			}

			eligibleRecipes = eligibleRecipes.ShuffleList(context.game.Random, -1);

			// find the correct answer taste from array
			var answerTaste = tastes.ToList()[context.game.Random.Range(0, tastes.Count)];

			string correctAnswer = null;
			var incorrectAids = new List<string>();
			for (var i = 0; i < eligibleRecipes.Count; i++) {
				if (correctAnswer != null && incorrectAids.Count >= 2) { break; }
				CafeRecipeData recipe = CafeRecipeData.GetRecipeById(eligibleRecipes[i]);

				if (recipe.taste == answerTaste) {
					if (correctAnswer == null) { correctAnswer = recipe.templateId; }
					continue;
				} else if (incorrectAids.Count < 2) { incorrectAids.Add(eligibleRecipes[i]); }
			}
			if (correctAnswer == null || incorrectAids.Count != 2) {
				SkyDebug.LogError("[BuffMoonRabbit].GenerateTasteRequest: Invalid recipe generation");
				return null;
			}

			// create food request
			var request = new UnitStateMoonRabbit.FoodRequest();

			// inject correct answer to incorrect ids
			var answerIndex = context.game.Random.Range(0, incorrectAids.Count + 1);
			if (answerIndex == incorrectAids.Count) {
				incorrectAids.Add(correctAnswer);
			} else {
				incorrectAids.Insert(answerIndex, correctAnswer);
			}

			request.recipeIds = incorrectAids.ToArray();
			request.answerIndex = (short) answerIndex;
			request.isChosen = new bool[incorrectAids.Count];
			request.requestLine = new StringParamLoc(tasteLines[context.game.Random.Range(0, tasteLines.Length)],
				new StringParamLoc(answerTaste.GetName(), lineHighlightColor)
			);
			request.reward = reward;
			return request;
		}

		/// <summary>
		/// Return a list of recipe ids that all food requesters use to generate requests.
		/// </summary>
		List<string> GetAllEligibleRecipes(GameLogicContext context) {
			// A recipe is eligible when its required stars are at most the player's rounded star
			// perk value. For example, with 5 stars a recipe needing 5 is included and one needing
			// 6 is not.
			var playerStars = context.game.CountPerkValue(SpecType.Stars).RoundToInt();
			var allRecipes = CafeRecipeData.GetAllRecipes();
			var eligibleRecipes = new List<string>();
			foreach (var recipe in allRecipes) {
				if (recipe.GetStarsRequired() <= playerStars) {
					eligibleRecipes.Add(recipe.templateId);
				}
			}
			return eligibleRecipes;
		}

		#endregion
	}
}
