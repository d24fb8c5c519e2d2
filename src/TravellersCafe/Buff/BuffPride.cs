/*
 * Runs a limited-visit special guest who, once clicked, offers a watch-ad deal. After the ad, it
 * starts a timed perform phase in which cafe table payments are turned into bursts of event
 * tokens. OnBuffUpdate drives a small state machine on the unit: waiting for a click, an optional
 * intro dialog, the confirmation dialog, then UnitStatePridePerform counting down. A successful ad
 * builds dropTable from the day's visit count. During the countdown, OnBuffPay takes a burst size
 * from the shuffled rewardTimes schedule, and PayBonus rolls the per-drop amount. Declining or
 * finishing the countdown marks the special-unit action done, but only a finished countdown adds
 * to today's visits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.Util;
using Miraren.Ads;
using Miraren.UI.MetaUI;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffPride : BuffLimitedVisit
    {
        public const int MAX_CHARGES = 3;

        /// <summary>
        /// Shuffled schedule of burst sizes, used one entry per bonus and kept across visits;
        /// rewardIndex starting at -1 makes the first call to GetNextRewardTimes build it.
        /// </summary>
        private int[] rewardTimes;
        private int rewardIndex = -1;

        /// <summary>
        /// Per-drop token amounts handed to each new DynamicLootTable; they also bound the amounts
        /// shown in the confirmation dialog.
        /// </summary>
        private static int[] DROP_COUNTS = new int[] { 10, 20, 35, 50, 75, 100 };
        /// <summary>
        /// Indexed by today's finished visit count, clamped to the last entry, so from the tenth
        /// visit on the value stays 20.
        /// </summary>
        private static int[] DROP_EV_BY_TIMES = new int[] { 85, 50, 75, 40, 65, 30, 55, 20, 35, 20 };

        private const string KEY_VISITS_TODAY_START = "Pride.VisitsToday.StartUnix";
        private const string KEY_VISITS_TODAY_COUNT = "Pride.VisitsToday.Count";

        /// <summary>
        /// Burst sizes placed into the reward schedule: each schedule holds two bursts of
        /// MAX_DROP_COUNT and four of MID_DROP_COUNT, with every other entry a burst of one.
        /// </summary>
        private const int MAX_DROP_COUNT = 8;
        private const int MID_DROP_COUNT = 3;

        /// <summary>
        /// Built when the ad succeeds and set back to null when the countdown ends; PayBonus rolls
        /// it once per bonus.
        /// </summary>
        private Miraren.Util.DynamicLootTable dropTable;

        /// <summary>
        /// Length of the perform phase in seconds; the same value is shown in the dialog text.
        /// </summary>
        private int numSec = 60;

        public BuffPride() : base(14400, MAX_CHARGES) { }

        public override void OnBuffUpdate(Miraren.TravellersCafe.AI.GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            var unit = context.game.GetUnitByInstanceId(unitInstanceId);
            var aiUnit = context.ai.GetAIUnit(unit.instanceId);
            var aiActionIdx = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
            // Without the special-unit action there is nothing to drive, so the buff stays idle.
            if (aiActionIdx < 0) return;

            var specialUnitAction = aiUnit.GetAIActionByIndex(aiActionIdx) as AIActionSpecialUnit;
            if (specialUnitAction.status == AIActionStatus.DONE) return;

            // A fresh visit, or one whose state was cleared, starts by waiting for the player's
            // click.
            if (unit.unitState == null)
            {
                unit.SetUnitState(new UnitStateSpecialWaitForClick());
                return;
            }

            var stateSpecialPerform = unit.unitState as UnitStatePridePerform;
            if (stateSpecialPerform != null)
            {
                // Counts the perform phase down by frame time; OnBuffPay grants bonuses only while
                // this stays above zero.
                stateSpecialPerform.cdSecLeft -= deltaTime;
                // Once the countdown passes zero the visit ends: marking the action DONE makes the
                // early return above skip all later updates, and IncTimesVisitedToday moves the
                // next visit's GetDropEv index.
                if (stateSpecialPerform.cdSecLeft < 0)
                {
                    stateSpecialPerform.cdSecLeft = 0;

                    specialUnitAction.isUsed = true;
                    specialUnitAction.status = AIActionStatus.DONE;
                    unit.SetUnitState(null);

                    OnUnitVisitDone(context.game);
                    IncTimesVisitedToday(context.game);

                    // Clearing the table ties it to a single perform phase; the next successful ad
                    // builds a new one.
                    dropTable = null;
                }
                
                return;
            }

            if (unit.unitState is UnitStateSpecialWaitForClick waitForClick && waitForClick.isClicked)
            {
                // The intro dialog plays only while the guest isn't unlocked; UnitStateDialog
                // holds the unit during it, and the confirmation opens from the callback once the
                // dialog finishes.
                if (!context.game.IsGuestUnlocked("PrideSpecialUnitData"))
                {
                    unit.SetUnitState(new UnitStateDialog());

                    context.view.StartCoroutine(IntroDialog(
                            context,
                            GetIntroDialogSequence(),
                            delegate { OpenPrideConfirmationDialog(context, unit, specialUnitAction); })
                    );
                }
                else
                {
                    OpenPrideConfirmationDialog(context, unit, specialUnitAction);
                }
            }
        }

        private void OpenPrideConfirmationDialog(Miraren.TravellersCafe.AI.GameLogicContext context, Miraren.TravellersCafe.Model.Unit unit, AIActionSpecialUnit specialUnitAction)
        {
            unit.SetUnitState(null);

            // On a successful ad the perform phase starts with a table whose ev follows today's
            // finished visits, e.g. a first visit uses 85 and a third uses 75; a failed ad sets no
            // state here.
            Action<bool> watchAdDoneCallback = (result) =>
            {
                if (result)
                {
                    context.game.UsedSpecialUnit(unit);

                    // state specialUnitPerform
                    int ev = GetDropEv(context.game);
                    dropTable = GetNewDynamicLootTable(ev);
                    unit.SetUnitState(
                        new UnitStatePridePerform()
                        {
                            cdSecLeft = numSec,
                            originalCD = numSec,
                            lastDropAt = new Dictionary<string, float>()
                        }
                    );
                }
            };

            var confirmationDialog = InstantiateConfirmDialog(context);
            // Accepting only requests the ad; the perform phase begins from watchAdDoneCallback.
            confirmationDialog.AcceptedCallback = () => context.ai.WatchAd("SpecialGuest_Cafe_Pride", SkyAdsCategory.charity, watchAdDoneCallback);
            // Declining ends the visit like a finished countdown but without IncTimesVisitedToday,
            // so it leaves later visits' ev unchanged.
            confirmationDialog.RejectedCallback = () => {
                unit.SetUnitState(null);

                specialUnitAction.isUsed = true;
                specialUnitAction.status = AIActionStatus.DONE;

                OnUnitVisitDone(context.game);
            };

            confirmationDialog.Open();
        }

        /// <summary>
        /// Builds one schedule by splitting runs of ones into six groups and inserting one shuffled
        /// big value (3 or 8) into each, just before the one at noneIdx; e.g. a 4-slot group with
        /// noneIdx 2 gives 1,1,3,1,1. With noneIdx below totalSlot, four groups of 5 and two of 6
        /// make 32 entries.
        /// </summary>
        private int[] GenerateRewardTimesArray(RandomUtil.Generator random)
        {
            var tmpArr = new int[] { MID_DROP_COUNT, MID_DROP_COUNT, MID_DROP_COUNT, MID_DROP_COUNT, MAX_DROP_COUNT, MAX_DROP_COUNT };
            tmpArr = ArrayUtil.Shuffle(tmpArr, random);

            var tmpList = new List<int>();

            int iterationCount = tmpArr.Length;
            int randStart = random.Range(0, iterationCount);

            // Two of the six groups, chosen at random, get five ones instead of four.
            bool[] sixSlotArr = new bool[] { true, true, false, false, false, false };
            sixSlotArr = ArrayUtil.Shuffle(sixSlotArr, random);

            for (int i = 0; i < iterationCount; ++i)
            {
                bool isSixEmptySlot = sixSlotArr[i];
                int totalSlot = !isSixEmptySlot ? 4 : 5;
                int noneIdx = random.Range(0, totalSlot);
                for (int j = 0; j < totalSlot; ++j)
                {
                    if (j == noneIdx)
                    {
                        tmpList.Add(tmpArr[i]);
                    }

                    tmpList.Add(1);
                }

            }

            return tmpList.ToArray();
        }

        /// <summary>
        /// Hands out the schedule in order and generates a new one when the index runs past the
        /// end, including the first call where rewardIndex is -1.
        /// </summary>
        private int GetNextRewardTimes(RandomUtil.Generator random)
        {
            if (rewardIndex < 0 || rewardIndex >= rewardTimes.Length)
            {
                rewardIndex = 0;
                rewardTimes = GenerateRewardTimesArray(random);
            }

            return rewardTimes[rewardIndex++];
        }

        private int GetDropEv(CoreGame game)
        {
            var visitsToday = GetTimesVisitedToday(game);
            // E.g. 0 visits today gives 85, 4 gives 65, and 12 is clamped to index 9, giving 20.
            var idx = Mathf.Clamp(visitsToday, 0, DROP_EV_BY_TIMES.Length - 1);

            return DROP_EV_BY_TIMES[idx];
        }

        /// <summary>
        /// Copies DROP_COUNTS into SkyNum values and pairs them with ev in a new table.
        /// </summary>
        private Miraren.Util.DynamicLootTable GetNewDynamicLootTable(int ev)
        {
            Miraren.Numeric.SkyNum[] dropCounts = new Miraren.Numeric.SkyNum[DROP_COUNTS.Length];
            for (int i = 0; i < dropCounts.Length; i++)
            {
                dropCounts[i] = DROP_COUNTS[i];
            }

            return new Miraren.Util.DynamicLootTable(ev, null, dropCounts);
        }

        /// <summary>
        /// Largest per-drop amount times the largest burst: 100 × 8 = 800, the upper bound shown in
        /// the dialog.
        /// </summary>
        public static int GetMaxTokenDropCount()
        {
            int rewardTokenCount = 0;
            foreach (var dropCount in DROP_COUNTS)
            {
                if (dropCount > rewardTokenCount)
                {
                    rewardTokenCount = dropCount;
                }
            }

            return rewardTokenCount * MAX_DROP_COUNT;
        }

        /// <summary>
        /// Smallest per-drop amount, matching a burst of one: 10.
        /// </summary>
        public static int GetMinTokenDropCount()
        {
            int rewardTokenCount = int.MaxValue;
            foreach (var dropCount in DROP_COUNTS)
            {
                if (dropCount < rewardTokenCount)
                {
                    rewardTokenCount = dropCount;
                }
            }

            return rewardTokenCount;
        }

        /// <summary>
        /// Grants a token burst when someone pays at a cafe table while the owner is in the perform
        /// phase; each check below returns early without a bonus.
        /// </summary>
        public override void OnBuffPay(GameLogicContext context, long ownerInstanceId, Unit payer, string placementPointId, List<Item> items)
        {
            var owner = context.game.GetUnitByInstanceId(ownerInstanceId);
            if (owner.unitState == null || !(owner.unitState is UnitStatePridePerform))
            {
                return;
            }

            // Payments at the special unit's own pickup points, where PayBonus pays out, never
            // start a bonus.
            if (placementPointId?.StartsWith("CafeSpecialUnitPickup") == true)
            {
                return;
            }

            // A null id is rejected by this check too, because null?.StartsWith yields null, not true.
            if (placementPointId?.StartsWith("CafeTablePickup") != true)
            {
                return;
            }

            if (items == null || items.Count <= 0)
            {
                return;
            }

            if ((items[0].prop & Miraren.TravellersCafe.Model.Item.ItemProperty.Equipment) < 0)
            {
                return;
            }

            var owner_state = owner.unitState as UnitStatePridePerform;
            // A countdown at exactly zero also stops bonuses.
            if (owner_state.cdSecLeft <= 0)
            {
                return;
            }

            // Each table point can trigger at most one bonus per 3 seconds of Time.time.
            if (owner_state.lastDropAt.ContainsKey(placementPointId) && Time.time - owner_state.lastDropAt[placementPointId] <= 3)
            {
                return;
            }

            // Bonus tokens go to whichever special pickup point is nearer the performer.
            var closestPickup = GetClosestPickup(context, owner);
            int tokenThrowTimes = GetNextRewardTimes(context.game.Random);
            context.view.StartCoroutine(PayBonus(context, payer, closestPickup, tokenThrowTimes));

            // The time is stored after starting the bonus, so the 3-second window counts from this
            // payment.
            if (!owner_state.lastDropAt.ContainsKey(placementPointId))
            {
                owner_state.lastDropAt.Add(placementPointId, 0);
            }
            owner_state.lastDropAt[placementPointId] = Time.time;
        }

        /// <summary>
        /// Rolls the per-drop amount once, then pays it `times` times, 0.1 to 0.2 s apart; e.g. a
        /// roll of 35 with a burst of 8 pays 280 tokens in eight chests. Unity runs a coroutine up
        /// to its first yield inside StartCoroutine, so the roll happens while dropTable is still
        /// set.
        /// </summary>
        private IEnumerator PayBonus(GameLogicContext context, Miraren.TravellersCafe.Model.Unit payer,
            string placementId, int times)
        {
            var dt_entry = dropTable.Roll(context.game.Random);
            int perDropCount = dt_entry.value.RoundToInt();

            int i = 0;
            while (i < times)
            {
                var flyingLootDataList = new List<LootData.Chest>()
                {
                    LootData.Chest.ChestEventTokenPride(perDropCount),
                };

                AIUtil.Pay(context, payer, placementId, flyingLootDataList.ToArray(), "SpecialUnitPride", Item.ItemProperty.Special);

                yield return new WaitForSeconds(context.game.Random.Range(0.1f, 0.2f));
                ++i;

            }
        }

        /// <summary>
        /// Compares squared distances, which keeps the order without a square root; ties go to
        /// CafeSpecialUnitPickup1.
        /// </summary>
        private string GetClosestPickup(GameLogicContext context, Unit owner)
        {
            var placementA = context.view.GetPlacementPointById("CafeSpecialUnitPickup0");
            var placementB = context.view.GetPlacementPointById("CafeSpecialUnitPickup1");
            var ownerPos = owner.GetPos(context.game);

            var disA = (placementA.GetPositionInRoomSpace() - ownerPos).sqrMagnitude;
            var disB = (placementB.GetPositionInRoomSpace() - ownerPos).sqrMagnitude;

            if (disA < disB)
            {
                return placementA.placementId;
            }

            return placementB.placementId;
        }

        /// <summary>
        /// Builds the confirmation overlay from a Resources prefab; the cost shows the charity
        /// watch-ad chest, and the description is filled with the min and max token amounts and
        /// numSec.
        /// </summary>
        private SpecialGuestConfirmDialog InstantiateConfirmDialog(GameLogicContext context)
        {
            var asset = new SkyAssetPrefab(AssetLoadType.RESOURCES, new string[] { "liveevent/staticstore/pride/prefabs", "SpecialGuestPrideConfirmDialog" });
            var inst = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<SpecialGuestConfirmDialog>(asset);

            inst.uiCost.Initialize(context.game, context.view, LootData.Chest.ChestWatchAd(SkyAdsCategory.charity));
            inst.flavorText.SetText(ScriptLocalization.SpecialGuest_Pride.Des);
            inst.descText.SetText((string)new StringParamLoc(ScriptLocalization.SpecialGuest_Pride.Desc, GetMinTokenDropCount(), GetMaxTokenDropCount(), StringUtil.ToString(numSec)));
            return inst;

        }

        private DialogSequence GetIntroDialogSequence()
        {
            // Four lines alternating between the guest on the left and the chef on the right.
            return DialogSequence.Create(
                    DialogMessage.Create("PrideSpecialUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.SpecialGuestDialog_Pride.A_PrideStonewall),
                    DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.SpecialGuestDialog_Pride.B_ChefStepsForward),
                    DialogMessage.Create("PrideSpecialUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.SpecialGuestDialog_Pride.C_PrideImperfect),
                    DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.SpecialGuestDialog_Pride.D_ChefNextStep)
                );
        }

        protected override int GetCDSecByCharges(RandomUtil.Generator random, short numCharges)
        {
            return 0;
        }
    }
}
