/*
 * Routes customer units through a tree of child dispatchers built in the constructor: a main queue
 * that leads to the cafe tables, a queue-then-use sequence for each facility, a two-kiosk choice,
 * three camps, wandering, special drops and an exit. A unit that has never completed an eat or
 * camp order is sent to the main queue. After that, AcceptUnit chooses exit, wander or a facility
 * use by a weighted random draw over SkyNum weights. A unit carrying a defaultAIDispatcherId skips
 * this once and goes straight to that dispatcher. OnUpdate10FPS ticks the top-level children in a
 * fixed order.
 */
namespace Miraren.TravellersCafe.AI
{
	using Miraren.Numeric;
	using Miraren.TravellersCafe.Core;
	using Miraren.TravellersCafe.Model;
	using Miraren.TravellersCafe.Template;
	using Miraren.TravellersCafe.View;
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using UnityEngine;

	public partial class AIDispatchCoreGame : AIDispatchWithChildren
	{
		/// <summary>
		/// These keys index actionsToWeight_ and are the values a unit's forced next task is
		/// compared against; ChooseNextAction maps each one to a dispatcher.
		/// </summary>
		public const string TASK_EXIT = "TASK_EXIT";
		public const string TASK_WANDER = "TASK_WANDER";
		public const string TASK_USE = "TASK_USE";

		/// <summary>
		/// Every public field whose type is AIDispatch or derives from it is collected by
		/// reflection in GetAllDispatcherChildren, so adding such a field makes it reachable by id
		/// in GetAIDispatchById.
		/// </summary>
		public AIDispatchSequence aiDispatcherQueueToMain;
		public AIDispatchSequence aiDispatcherQueueToCafeDessert;
		public AIDispatchSequence aiDispatcherQueueToCafeBeverage;
		public AIDispatchSequence aiDispatcherQueueToBakeryBoat;
		public AIDispatchSequence aiDispatcherQueueToOuthouse;
		public AIDispatchSequence aiDispatcherQueueToBath;
		public AIDispatchSequence aiDispatcherQueueToCandyMaker;
		public AIDispatchSequence aiDispatcherQueueToChocMaker;
		public AIDispatchAny aiDispatchKiosk;

		/// <summary>
		/// This is a property, not a field, so the reflection scan in GetAllDispatcherChildren does
		/// not list it among the top-level children.
		/// </summary>
		public AIDispatchAny aiDispatcherTables { get; private set; }

		public AIDispatchCamp aiDispatchCamp1;
		public AIDispatchCamp aiDispatchCamp2;
		public AIDispatchCamp aiDispatchCamp3;
		//
		public AIDispatchAny aiDispatchWander;
		public AIDispatchAny aiDispatchSpecialDrops;
		//
		public AIDispatchExit aiDispatcherExit;

		/// <summary>
		/// Seeded once from UnityEngine.Random.state and shared by both weighted draws,
		/// ChooseNextAction and ChooseUseItem.
		/// </summary>
		public global::RandomUtil.Generator random;
		private List<AIDispatch> updateList = new List<AIDispatch>();
		/// <summary>
		/// Reused across calls and cleared at the start of every ChooseNextAction, so it only holds
		/// the weights from the latest decision.
		/// </summary>
		private Dictionary<string, Miraren.Numeric.SkyNum> actionsToWeight_ = new Dictionary<string, Miraren.Numeric.SkyNum>();

		public AIDispatchCoreGame() : base(typeof(AIDispatchCoreGame).Name, null)
		{
			random = new global::RandomUtil.Generator(UnityEngine.Random.state);
			//
			var recipePicker = new CafeRecipePickerAI();
			//
			this.aiDispatcherTables = new AIDispatchAny(ID_EAT, this, new AIDispatchTable(ID_EAT + "-TBL0", this, "CafeTable1DecorSlotData", "CafeTableSeat0", "CafeTablePickup0", recipePicker),
					new AIDispatchTable(ID_EAT + "-TBL1", this, "CafeTable2DecorSlotData", "CafeTableSeat1", "CafeTablePickup1", recipePicker),
					new AIDispatchTable(ID_EAT + "-TBL2", this, "CafeTable3DecorSlotData", "CafeTableSeat2", "CafeTablePickup2", recipePicker),
					new AIDispatchTable(ID_EAT + "-TBL3", this, "CafeTable4DecorSlotData", "CafeTableSeat3", "CafeTablePickup3", recipePicker),
					new AIDispatchTable(ID_EAT + "-TBL4", this, "CafeTable5DecorSlotData", "CafeTableSeat4", "CafeTablePickup4", recipePicker),
					new AIDispatchTable(ID_EAT + "-TBL5", this, "CafeTable6DecorSlotData", "CafeTableSeat5", "CafeTablePickup5", recipePicker)
					);
			//
			this.aiDispatcherQueueToMain = new AIDispatchSequence(ID_QUEUE_TO_MAIN, this,
					new AIDispatchQueue(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId, this, ID_QUEUE_TO_MAIN + "-QUEUE"),
					new AIDispatchAny(ID_QUEUE_TO_MAIN + "-MAIN_ACTION", this,
							aiDispatcherTables
						));
			// Each facility is a two-step sequence: queue at a decor slot, then passive use of
			// that same slot.
			this.aiDispatcherQueueToCafeDessert = new AIDispatchSequence(ID_QUEUE_TO_CAFE_DESSERT, this,
					new AIDispatchQueue("CafeDessertDecorSlotData", this, ID_QUEUE_TO_CAFE_DESSERT + "-Queue", true),
					new AIDispatchPassiveUse(ID_QUEUE_TO_CAFE_DESSERT + "-Use", this, "CafeDessertDecorSlotData", false)
					);
			this.aiDispatcherQueueToCafeBeverage = new AIDispatchSequence(ID_QUEUE_TO_CAFE_BEVERAGE, this,
					new AIDispatchQueue("CafeBeverageDecorSlotData", this, ID_QUEUE_TO_CAFE_BEVERAGE + "-Queue", true),
					new AIDispatchPassiveUse(ID_QUEUE_TO_CAFE_BEVERAGE + "-Use", this, "CafeBeverageDecorSlotData", false)
					);
			this.aiDispatcherQueueToBakeryBoat = new AIDispatchSequence(ID_QUEUE_TO_BAKERY_BOAT, this,
					new AIDispatchQueue("BakeryBoatDecorSlotData", this, ID_QUEUE_TO_BAKERY_BOAT + "-Queue", true),
					new AIDispatchPassiveUse(ID_QUEUE_TO_BAKERY_BOAT + "-Use", this, "BakeryBoatDecorSlotData", false)
					);
			// Outhouse and bath pass true to the use step, along with the unit state and view
			// component types that step applies; the other facilities pass false.
			this.aiDispatcherQueueToOuthouse = new AIDispatchSequence(ID_QUEUE_TO_OUTHOUSE, this,
					new AIDispatchQueue("CampOuthouseDecorSlotData", this, ID_QUEUE_TO_OUTHOUSE + "-Queue", true),
					new AIDispatchPassiveUse(ID_QUEUE_TO_OUTHOUSE + "-Use", this, "CampOuthouseDecorSlotData", true,
							typeof(UnitStateUsingOuthouse), typeof(UnitViewCompCampOuthouse))
					);
			this.aiDispatcherQueueToBath = new AIDispatchSequence(ID_QUEUE_TO_BATH, this,
					new AIDispatchQueue("CampBathDecorSlotData", this, ID_QUEUE_TO_BATH + "-Queue", true),
					new AIDispatchPassiveUse(ID_QUEUE_TO_BATH + "-Use", this, "CampBathDecorSlotData", true,
							typeof(UnitStateUsingBath), typeof(UnitViewCompCampBath))
					);
			this.aiDispatcherQueueToCandyMaker = new AIDispatchSequence(ID_QUEUE_TO_CANDY_MAKER, this,
					new AIDispatchQueue("SanctuaryMaker1DecorSlotData", this, ID_QUEUE_TO_CANDY_MAKER + "-Queue", true),
					new AIDispatchPassiveUse(ID_QUEUE_TO_CANDY_MAKER + "-Use", this, "SanctuaryMaker1DecorSlotData", false)
					);
			this.aiDispatcherQueueToChocMaker = new AIDispatchSequence(ID_QUEUE_TO_CHOC_MAKER, this,
					new AIDispatchQueue("SanctuaryMaker2DecorSlotData", this, ID_QUEUE_TO_CHOC_MAKER + "-Queue", true),
					new AIDispatchPassiveUse(ID_QUEUE_TO_CHOC_MAKER + "-Use", this, "SanctuaryMaker2DecorSlotData", false)
					);
			this.aiDispatchKiosk = new AIDispatchAny(ID_ANY_KIOSK, this,
					new AIDispatchPassiveUse(ID_ANY_KIOSK + "-1", this, "BakeryKiosk1DecorSlotData", false),
					new AIDispatchPassiveUse(ID_ANY_KIOSK + "-2", this, "BakeryKiosk2DecorSlotData", false)
					);
			//
			this.aiDispatchCamp1 = new AIDispatchCamp(ID_CAMP1, this, "CampTent1DecorSlotData", "CampTentUse0", "CampTentPickup0", 14400);
			this.aiDispatchCamp2 = new AIDispatchCamp(ID_CAMP2, this, "CampTent2DecorSlotData", "CampTentUse1", "CampTentPickup1", 7200);
			this.aiDispatchCamp3 = new AIDispatchCamp(ID_CAMP3, this, "CampTent3DecorSlotData", "CampTentUse2", "CampTentPickup2", 21600);
			//
			this.aiDispatchWander = new AIDispatchAny(ID_WANDER, this,
					new AIDispatchWander(ID_WANDER + "-CAFE", CoreGameSettings.GetSettings().cafeRoomId, true, this),
					new AIDispatchWander(ID_WANDER + "-BAKERY", CoreGameSettings.GetSettings().bakeryRoomId, true, this),
					new AIDispatchWander(ID_WANDER + "-CAMP", CoreGameSettings.GetSettings().campRoomId, true, this),
					new AIDispatchWander(ID_WANDER + "-SANCTUARY", CoreGameSettings.GetSettings().sanctuaryRoomId, true, this)
				);
			//
			this.aiDispatchSpecialDrops = new AIDispatchAny("AI_SPECIAL_DROPS", this,
					new AIDispatchWander("AI_SPECIAL_DROPS-CAFE", CoreGameSettings.GetSettings().cafeRoomId, false, this),
					new AIDispatchWander("AI_SPECIAL_DROPS-BAKERY", CoreGameSettings.GetSettings().bakeryRoomId, false, this),
					new AIDispatchWander("AI_SPECIAL_DROPS-CAMP", CoreGameSettings.GetSettings().campRoomId, false, this),
					new AIDispatchWander("AI_SPECIAL_DROPS-SANCTUARY", CoreGameSettings.GetSettings().sanctuaryRoomId, false, this)
				);
			//
			this.aiDispatcherExit = new AIDispatchExit(ID_EXIT);

		}

		/// <summary>
		/// Builds the child array on first call and caches it, so field values assigned after that
		/// first call are not seen. Field order follows what GetFields returns.
		/// </summary>
		public override IEnumerable<AIDispatch> GetAllDispatcherChildren()
		{
			if (aiDispatcherChildren == null)
			{
				var fieldIterator = this.GetType().GetFields();
				var actionList = new List<AIDispatch>();
				foreach (var field in fieldIterator)
				{
					if (field.FieldType.IsSubclassOf(typeof(AIDispatch)) || field.FieldType == typeof(AIDispatch))
					{
						actionList.Add((AIDispatch)field.GetValue(this));
					}
				}
				aiDispatcherChildren = actionList.ToArray();
			}
			return aiDispatcherChildren;
		}

		/// <summary>
		/// Capacity is judged only by the main queue; the other branches do not limit how many
		/// units this dispatcher takes.
		/// </summary>
		public override bool IsMaxCapacity(GameLogicContext context)
		{
			return aiDispatcherQueueToMain.IsMaxCapacity(context);
		}

		/// <summary>
		/// A unit is accepted if it is already tracked or carries a forced dispatcher id; otherwise
		/// the decision passes to the main queue.
		/// </summary>
		public override bool IsCanAccept(AIUnit aiUnit)
		{
			if (unitIds.Contains((int)aiUnit.unit.instanceId)) return true;
			if (!string.IsNullOrEmpty(aiUnit.unit.defaultAIDispatcherId)) return true;
			return aiDispatcherQueueToMain.IsCanAccept(aiUnit);
		}

		public override void AcceptUnit(GameLogicContext context, AIUnit aiUnit)
		{
			if (!IsCanAccept(aiUnit)) return;
			//
			if (!unitIds.Contains(aiUnit.unit.instanceId))
			{
				// Actions are cleared only on first arrival, so a unit that comes back after
				// finishing a branch keeps its action list.
				unitIds.Add(aiUnit.unit.instanceId);
				aiUnit.ClearAiAction();
			}
			//
			if (!string.IsNullOrEmpty(aiUnit.unit.defaultAIDispatcherId))
			{
				// The forced id is looked up among the reflected top-level children only. A
				// missing or refusing dispatcher throws. The id is cleared before hand-off, so the
				// unit's next arrival takes the normal path.
				var forcedDispatcher = GetAIDispatchById(aiUnit.unit.defaultAIDispatcherId);
				if (forcedDispatcher == null)
				{
					throw new UnityEngine.UnityException("[AIDispatchCoreGame].AcceptUnit: " + aiUnit.unit.templateId + " failed to find dispatch: " + aiUnit.unit.defaultAIDispatcherId);
				}
				if (!forcedDispatcher.IsCanAccept(aiUnit))
				{
					throw new UnityEngine.UnityException("[AIDispatchCoreGame].AcceptUnit: " + aiUnit.unit.templateId + " failed because dispatcher cannot accept unit: " + aiUnit.unit.defaultAIDispatcherId);
				}
				//
				aiUnit.unit.defaultAIDispatcherId = null;
				forcedDispatcher.AcceptUnit(context, aiUnit);
				return;
			}
			//Continue with main algo
			int numCaravans = aiUnit.CountDispatcherOrderComplete(new string[4] { ID_EAT, ID_CAMP1, ID_CAMP2, ID_CAMP3 });
			//
			AIDispatch aiDispatchAction = this.aiDispatcherQueueToMain;
			//

			if (numCaravans > 0)
			{
				// A unit with zero completed eat or camp orders always goes to the main queue
				// first. For example, on a first visit the count is 0 and the unit queues for a
				// table; after eating once the count is 1, so the weighted choice runs.
				aiDispatchAction = ChooseNextAction(context, aiUnit);
			}
			//
			if (aiDispatchAction == this.aiDispatcherExit)
			{
				// Exiting units stop being tracked, so IsCanAccept no longer accepts them for
				// already being known.
				unitIds.Remove((int)aiUnit.unit.instanceId);
			}
			//
			aiDispatchAction.AcceptUnit(context, aiUnit);
		}

		/// <summary>
		/// The list is rebuilt every tick in this order. Tables and special drops are not listed
		/// here directly.
		/// </summary>
		public override void OnUpdate10FPS(GameLogicContext context, float deltaTime)
		{
			updateList.Clear();
			updateList.Add(aiDispatcherQueueToMain);
			updateList.Add(aiDispatchWander);
			updateList.Add(aiDispatcherQueueToCafeBeverage);
			updateList.Add(aiDispatcherQueueToCafeDessert);
			updateList.Add(aiDispatcherQueueToBakeryBoat);
			updateList.Add(aiDispatcherQueueToOuthouse);
			updateList.Add(aiDispatcherQueueToBath);
			updateList.Add(aiDispatcherQueueToCandyMaker);
			updateList.Add(aiDispatcherQueueToChocMaker);
			updateList.Add(aiDispatchKiosk);
			updateList.Add(aiDispatchCamp1);
			updateList.Add(aiDispatchCamp2);
			updateList.Add(aiDispatchCamp3);
			updateList.Add(aiDispatcherExit);
			for (var i = 0; i < updateList.Count; i++)
			{
				updateList[i].OnUpdate10FPS(context, deltaTime);
			}
		}

		public const string ID_EAT = "AI_EAT";
		public const string ID_CAMP1 = "AI_CAMP_1";
		public const string ID_CAMP2 = "AI_CAMP_2";
		public const string ID_CAMP3 = "AI_CAMP_3";
		public const string ID_QUEUE_TO_MAIN = "AI_QUEUE_TO_MAIN";
		public const string ID_QUEUE_TO_CAFE_DESSERT = "AI_QUEUE_TO_CAFE_DESSERT";
		public const string ID_QUEUE_TO_CAFE_BEVERAGE = "AI_QUEUE_TO_CAFE_BEVERAGE";
		public const string ID_QUEUE_TO_BAKERY_BOAT = "AI_QUEUE_TO_BAKERY_BOAT";
		public const string ID_QUEUE_TO_OUTHOUSE = "AI_QUEUE_TO_OUTHOUSE";
		public const string ID_QUEUE_TO_BATH = "AI_QUEUE_TO_BATH";
		public const string ID_QUEUE_TO_CANDY_MAKER = "AI_QUEUE_TO_CANDY_MAKER";
		public const string ID_QUEUE_TO_CHOC_MAKER = "AI_QUEUE_TO_CHOC_MAKER";
		public const string ID_ANY_KIOSK = "AI_ANY_KIOSK";
		public const string ID_WANDER = "AI_WANDER";
		public const string ID_EXIT = "AI_EXIT";
		/// <summary>
		/// Linear search by dispatcherId that returns the first match, or null when no top-level
		/// child has that id.
		/// </summary>
		private AIDispatch GetAIDispatchById(string aiDispatchId)
		{
			foreach (var dispatch in GetAllDispatcherChildren())
			{
				if (dispatch.dispatcherId == aiDispatchId) return dispatch;
			}
			return null;
		}

		#region ChooseNextAction

		/// <summary>
		/// Scores facility use lower the more facilities this unit has already used. The counts
		/// from all seven facility sequences and the kiosk are summed: 0 gives 100%, 1 gives 40%, 2
		/// gives 16%, and 3 or more gives zero. For example, one dessert plus one bath makes 2,
		/// giving 16%. The weight is also forced to zero when no facility can accept the unit.
		/// </summary>
		SkyNum ChooseNextActionGetItemUseWeight(AIUnit aiUnit)
		{
			var returnVal = SkyNumUtil.Percent(100);
			//
			var useCount = 0;
			useCount += aiUnit.CountDispatcherOrderComplete(new string[1] { ID_QUEUE_TO_CAFE_DESSERT });
			useCount += aiUnit.CountDispatcherOrderComplete(new string[1] { ID_QUEUE_TO_CAFE_BEVERAGE });
			useCount += aiUnit.CountDispatcherOrderComplete(new string[1] { ID_QUEUE_TO_BAKERY_BOAT });
			useCount += aiUnit.CountDispatcherOrderComplete(new string[1] { ID_QUEUE_TO_OUTHOUSE });
			useCount += aiUnit.CountDispatcherOrderComplete(new string[1] { ID_QUEUE_TO_BATH });
			useCount += aiUnit.CountDispatcherOrderComplete(new string[1] { ID_QUEUE_TO_CANDY_MAKER });
			useCount += aiUnit.CountDispatcherOrderComplete(new string[1] { ID_QUEUE_TO_CHOC_MAKER });
			useCount += aiUnit.CountDispatcherOrderComplete(new string[1] { ID_ANY_KIOSK });
			//
			//3+ uses 0%, 2 uses 16%
			//1 used 40%
			//0 is 100%
			if (useCount >= 3)
			{
				returnVal = SkyNum.Zero;
			}
			else if (useCount >= 2)
			{
				returnVal = SkyNumUtil.Percent(16);
			}
			else if (useCount >= 1)
			{
				returnVal = SkyNumUtil.Percent(40);
			}
			//
			//Force zero if no activities
			if (!aiDispatcherQueueToCafeBeverage.IsCanAccept(aiUnit) &&
				!aiDispatcherQueueToCafeDessert.IsCanAccept(aiUnit) &&
				!aiDispatcherQueueToBakeryBoat.IsCanAccept(aiUnit) &&
				!aiDispatcherQueueToOuthouse.IsCanAccept(aiUnit) &&
				!aiDispatcherQueueToBath.IsCanAccept(aiUnit) &&
				!aiDispatcherQueueToCandyMaker.IsCanAccept(aiUnit) &&
				!aiDispatcherQueueToChocMaker.IsCanAccept(aiUnit) &&
				!aiDispatchKiosk.IsCanAccept(aiUnit)
				)
			{
				returnVal = SkyNum.Zero;
			}
			return returnVal;
		}

		/// <summary>
		/// Multiplies a crowding factor by a personal-boredom factor. Crowding compares the number
		/// of units currently wandering with the number of unlocked rooms; for example, 20
		/// wanderers over 4 rooms gives 5, which is 70%. Boredom counts this unit's completed
		/// wanders; for example, 8 or more gives 30%, so together 70% × 30% = 21%. If the wander
		/// dispatcher refuses the unit, the product is zero.
		/// </summary>
		SkyNum ChooseNextActionGetWanderWeight(GameLogicContext context, AIUnit aiUnit)
		{
			var numWanders = aiDispatchWander.unitIds.Count;
			var numWandersMax = context.game.GetNumUnlockedRooms();
			//
			var wanderDensity = numWanders / numWandersMax;
			var wanderDensityWeight = SkyNum.One;
			if (wanderDensity >= 8)
			{
				wanderDensityWeight = SkyNumUtil.Percent(10);
			}
			else if (wanderDensity >= 7)
			{
				wanderDensityWeight = SkyNumUtil.Percent(25);
			}
			else if (wanderDensity >= 6)
			{
				wanderDensityWeight = SkyNumUtil.Percent(50);
			}
			else if (wanderDensity >= 5)
			{
				wanderDensityWeight = SkyNumUtil.Percent(70);
			}
			else if (wanderDensity >= 4)
			{
				wanderDensityWeight = SkyNumUtil.Percent(85);
			}
			else
			{
				wanderDensityWeight = SkyNum.One;
			}
			//
			var numWandered = aiUnit.CountDispatcherOrderComplete(new string[1] { ID_WANDER });
			var numWanderedWeight = SkyNum.One;
			if (numWandered >= 8)
			{
				numWanderedWeight = SkyNumUtil.Percent(30);
			}
			else if (numWandered >= 7)
			{
				numWanderedWeight = SkyNumUtil.Percent(45);
			}
			else if (numWandered >= 6)
			{
				numWanderedWeight = SkyNumUtil.Percent(60);
			}
			else if (numWandered >= 5)
			{
				numWanderedWeight = SkyNumUtil.Percent(70);
			}
			else if (numWandered >= 4)
			{
				numWanderedWeight = SkyNumUtil.Percent(80);
			}
			//
			if (!this.aiDispatchWander.IsCanAccept(aiUnit))
			{
				// Zeroing one factor is enough because the result is a product.
				numWanderedWeight = SkyNum.Zero;
			}
			//
			return wanderDensityWeight * numWanderedWeight;
		}

		/// <summary>
		/// Roulette-wheel choice among three tasks: exit at a fixed 24%, use, and wander. A draw in
		/// the range from zero to the total is reduced by each positive weight in turn until it
		/// reaches zero or below. For example, weights of 24%, 40% and 100% make a total of 164%.
		/// Exit is always 24%, so the total is never zero.
		/// </summary>
		AIDispatch ChooseNextAction(GameLogicContext context, AIUnit aiUnit)
		{
			//
			actionsToWeight_.Clear();
			actionsToWeight_.Add(TASK_EXIT, SkyNumUtil.Percent(24));
			actionsToWeight_.Add(TASK_USE, ChooseNextActionGetItemUseWeight(aiUnit));
			actionsToWeight_.Add(TASK_WANDER, ChooseNextActionGetWanderWeight(context, aiUnit));
			//
			var totalWeight = SkyNum.Zero;
			foreach (var item in actionsToWeight_)
			{
				totalWeight += item.Value;
			}
			//
			var current = random.Range(SkyNum.Zero, totalWeight);
			//
			string actionId = null;
			foreach (var item in actionsToWeight_)
			{
				// Zero-weight entries are skipped, so a disabled task can never be picked even
				// when the draw is exactly zero.
				if (item.Value <= SkyNum.Zero) continue;
				current -= item.Value;
				if (current <= SkyNum.Zero)
				{
					actionId = item.Key;
					break;
				}
			}
			//
			var forcedAction = aiUnit.GetForcedNextTask();
			if (!string.IsNullOrEmpty(forcedAction))
			{
				// The forced task is consumed whether or not it is honoured. It overrides the draw
				// only if it names a task whose weight is above zero.
				aiUnit.ForceNextTask(null);
				if (actionsToWeight_.ContainsKey(forcedAction) && actionsToWeight_[forcedAction] > SkyNum.Zero)
				{
					actionId = forcedAction;
				}
			}
			//
			switch (actionId)
			{
				case TASK_EXIT:
					return aiDispatcherExit;
				case TASK_WANDER:
					return aiDispatchWander;
				case TASK_USE:
					return ChooseUseItem(aiUnit);
			}
			return null;
		}

		/// <summary>
		/// Spreads units across facilities by how many are already assigned: none gives 80%, 1
		/// gives 40%, 2 gives 20%, and 3 or more gives 10%. The weight is zero if the dispatch
		/// refuses the unit.
		/// </summary>
		SkyNum GetItemUseWeightByDispatch(AIUnit aiUnit, AIDispatch dispatch)
		{
			if (!dispatch.IsCanAccept(aiUnit)) return SkyNum.Zero;
			//
			var unCompleted = dispatch.unitIds.Count;
			if (unCompleted >= 3) return SkyNumUtil.Percent(10);
			if (unCompleted >= 2) return SkyNumUtil.Percent(20);
			if (unCompleted >= 1) return SkyNumUtil.Percent(40);
			return SkyNumUtil.Percent(80);
		}

		/// <summary>
		/// Draws one facility the same roulette way as ChooseNextAction, over the positive weights
		/// of the seven sequences plus the kiosk.
		/// </summary>
		AIDispatch ChooseUseItem(AIUnit aiUnit)
		{
			var listPairings = new List<KeyValuePair<AIDispatch, SkyNum>>();
			var totalWeight = SkyNum.Zero;
			//
			var useList = new List<AIDispatch>();
			useList.Add(aiDispatcherQueueToCafeBeverage);
			useList.Add(aiDispatcherQueueToCafeDessert);
			useList.Add(aiDispatcherQueueToBakeryBoat);
			useList.Add(aiDispatcherQueueToOuthouse);
			useList.Add(aiDispatcherQueueToBath);
			useList.Add(aiDispatcherQueueToCandyMaker);
			useList.Add(aiDispatcherQueueToChocMaker);
			foreach (var use in useList)
			{
				var weight = GetItemUseWeightByDispatch(aiUnit, use);
				if (weight > SkyNum.Zero)
				{
					listPairings.Add(new KeyValuePair<AIDispatch, SkyNum>(use, weight));
					totalWeight += weight;
				}
			}
			//
			var useKeyVal1 = GetItemUseWeightByDispatch(aiUnit, this.aiDispatchKiosk.aiDispatcherChildren[0]);
			if (useKeyVal1 > SkyNum.Zero)
			{
				listPairings.Add(new KeyValuePair<AIDispatch, SkyNum>(this.aiDispatchKiosk, useKeyVal1));
				totalWeight += useKeyVal1;
			}
			var useKeyVal2 = GetItemUseWeightByDispatch(aiUnit, this.aiDispatchKiosk.aiDispatcherChildren[1]);
			if (useKeyVal2 > SkyNum.Zero)
			{
				listPairings.Add(new KeyValuePair<AIDispatch, SkyNum>(this.aiDispatchKiosk, useKeyVal2));
				totalWeight += useKeyVal2;
			}
			var current = random.Range(SkyNum.Zero, totalWeight);
			for (var i = 0; i < listPairings.Count; i++)
			{
				if (listPairings[i].Value <= SkyNum.Zero) continue;
				current -= listPairings[i].Value;
				if (current <= SkyNum.Zero)
				{
					return listPairings[i].Key;
				}
			}
			return null;
		}

		#endregion ChooseNextAction
	}
}
