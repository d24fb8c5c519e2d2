/*
 * Runs a special guest that, after a click, an optional intro and a successful rewarded ad, starts
 * a timed performance. During it, table pickup payments trigger bonus flour drops. OnBuffUpdate
 * counts the performance down and completes the special AI action when time runs out. OnBuffPay
 * filters payments by state, placement, items, remaining time and a per-placement throttle. It
 * then takes a drop count from a shuffled deck kept in rewardTimes and rewardIndex, and
 * PayBonusFlour pays it at the nearer special pickup point. The deck lives on this buff instance
 * and is rebuilt whenever it runs out.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.Util;
using Miraren.TravellersCafe.View.Tutorial;
using LootData;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffWheatLion : BuffSpecialUnit
    {
        private const int PER_FLOUR_DROP = 100;
        private const int MAX_DROP_COUNT = 8;
        private const int MID_DROP_COUNT = 3;
        /// <summary>
        /// Performance length in seconds; it is also shown in the confirmation text.
        /// </summary>
        private int numSec = 60;
        private int[] rewardTimes;
        /// <summary>
        /// -1 means no deck exists yet, so the first GetNextRewardTimes call builds one.
        /// </summary>
        private int rewardIndex = -1;

        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            Unit unit = context.game.GetUnitByInstanceId(unitInstanceId);
            AIUnit ai = context.ai.GetAIUnit(unit.instanceId);
            int aiActionIndex = ai.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (aiActionIndex < 0)
                return;

            AIActionSpecialUnit aiAction = ai.GetAIActionByIndex(aiActionIndex) as AIActionSpecialUnit;
            if (aiAction.status == AIActionStatus.Completed)
                return;

            if (unit.unitState == null)
            {
                unit.SetUnitState(new UnitStateSpecialWaitForClick());
            }
            else if (unit.unitState is UnitStateWheatLionPerform)
            {
                UnitStateWheatLionPerform state = unit.unitState as UnitStateWheatLionPerform;
                // Counts down by the frame delta. Once below zero, the action is completed and the
                // state cleared, so later calls return early.
                state.cdSecLeft = state.cdSecLeft - deltaTime;
                if (state.cdSecLeft < 0)
                {
                    state.cdSecLeft = 0;
                    aiAction.isUsed = true;
                    aiAction.status = AIActionStatus.Completed;
                    unit.SetUnitState(null);
                    return;
                }
            }
            else if (unit.unitState is UnitStateSpecialWaitForClick &&
                (unit.unitState as UnitStateSpecialWaitForClick).isClicked)
            {
                // The intro plays only while this guest is locked; the confirmation then opens
                // from the coroutine's callback.
                if (!context.game.IsGuestUnlocked("WheatLionSpecialUnitData"))
                {
                    unit.SetUnitState(new UnitStateDialog());
                    context.view.StartCoroutine(IntroDialog(context, GetIntroDialogSequence(),
                            () => {
                                OpenWheatLionConfirmationDialog(context, unit, aiAction);
                            }));
                }
                else
                {
                    OpenWheatLionConfirmationDialog(context, unit, aiAction);
                }
            }
        }

        /// <summary>
        /// The state is null while the dialog is up. Accepting starts a rewarded ad, and only a
        /// true result marks the unit used and starts a numSec performance with an empty throttle
        /// map. Rejecting completes the action. A false result leaves the state null, so the next
        /// update returns the unit to waiting for a click.
        /// </summary>
        private void OpenWheatLionConfirmationDialog(GameLogicContext context, Unit unit, AIActionSpecialUnit aiAction)
        {
            unit.SetUnitState(null);
            System.Action<bool> watchAdDoneCallback = result => {
                if (result)
                {
                    context.game.UsedSpecialUnit(unit);
                    unit.SetUnitState(new UnitStateWheatLionPerform(){
                        cdSecLeft = numSec,
                        originalCD = numSec,
                        lastDropAt = new Dictionary<string, float>()
                    });
                }
            };
            SpecialGuestConfirmDialog dialog = InstantiateConfirmDialog(context);
            dialog.AcceptedCallback = () => {
                context.ai.WatchAd(
                    "SpecialGuest_Cafe_WheatLion",
                    Miraren.Ads.SkyAdsCategory.VideoTutorial,
                    watchAdDoneCallback
                );
            };
            dialog.RejectedCallback = () => {
                unit.SetUnitState(null);
                aiAction.isUsed = true;
                aiAction.status = AIActionStatus.Completed;
            };

            dialog.Open();
        }

        /// <summary>
        /// The six bonus values (four 3s, two 8s) are shuffled, as are six flags of which two add a
        /// fifth 1. Each block is a run of 4 or 5 ones with its bonus placed before the one at the
        /// drawn position. For example, four ones, position 2 and bonus 8 give 1,1,8,1,1.
        /// </summary>
        private int[] GenerateRewardTimesArray(RandomUtil.Generator random)
        {
            int[] timeOptions = new int[]{
                MID_DROP_COUNT, MID_DROP_COUNT, MID_DROP_COUNT, MID_DROP_COUNT, MAX_DROP_COUNT, MAX_DROP_COUNT
            };

            timeOptions = ArrayUtil.Shuffle(timeOptions, random);
            List<int> fullRewardTimes = new List<int>();

            int randomOption = 6;
            random.Range(0, randomOption);
            bool[] ShouldAddExtraSec = new[] { true, true, false, false, false, false };
            ShouldAddExtraSec = ArrayUtil.Shuffle(ShouldAddExtraSec, random);

            for (int i = 0; i < 6; i++)
            {
                int numOptions = ShouldAddExtraSec[i] ? 5 : 4;
                int randomInsertPos = random.Range(0, numOptions);
                for (int j = 0; j < numOptions; j++)
                {
                    if (j == randomInsertPos)
                    {
                        fullRewardTimes.Add(timeOptions[i]);
                    }
                    fullRewardTimes.Add(1);
                }
            }

            return fullRewardTimes.ToArray();
        }

        /// <summary>
        /// Returns the current count and advances, rebuilding the deck first when none exists or it
        /// is used up.
        /// </summary>
        private int GetNextRewardTimes(RandomUtil.Generator random)
        {
            if (this.rewardIndex < 0 || this.rewardIndex >= this.rewardTimes.Length)
            {
                this.rewardIndex = 0;
                this.rewardTimes = GenerateRewardTimesArray(random);
            }
            return this.rewardTimes[this.rewardIndex++];
        }

        public override void OnBuffPay(GameLogicContext context, long ownerInstanceId, Unit payer,
                                        string placementPointId, List<Item> items)
        {
            Unit owner = context.game.GetUnitByInstanceId(ownerInstanceId);
            // Bonuses apply only during a performance.
            if (owner.unitState == null || !(owner.unitState is UnitStateWheatLionPerform))
            {
                return;
            }
            if (placementPointId?.StartsWith("CafeSpecialUnitPickup") == true)
            {
                return;
            }
            // Only table pickup points count; the guest's own pickup points are excluded above.
            if (placementPointId?.StartsWith("CafeTablePickup") != true)
            {
                return;
            }

            if (items == null || items.Count <= 0 || (items[0].prop & Item.ItemProperty.Food) < 0)
            {
                return;
            }

            UnitStateWheatLionPerform state = owner.unitState as UnitStateWheatLionPerform;
            if (state.cdSecLeft <= 0)
            {
                return;
            }

            // Each placement point can trigger at most once per 3 seconds of
            // UnityEngine.Time.time.
            if (state.lastDropAt.ContainsKey(placementPointId) &&
                UnityEngine.Time.time - state.lastDropAt[placementPointId] <= 3)
            {
                return;
            }

            // Drops go to whichever special pickup is nearer the guest.
            string pickupPointId = GetClosestPickup(context, owner);
            int times = GetNextRewardTimes(context.game.Random);
            context.view.StartCoroutine(PayBonusFlour(context, payer, pickupPointId, times));

            if (!state.lastDropAt.ContainsKey(placementPointId))
            {
                state.lastDropAt.Add(placementPointId, 0);
            }
            // Recorded after the drops start, so the throttle window begins at this payment.
            state.lastDropAt[placementPointId] = UnityEngine.Time.time;
        }

        /// <summary>
        /// Pays one PER_FLOUR_DROP chest per iteration with a 0.1 to 0.2 second wait between them.
        /// A count of 3 gives 300 flour over three drops.
        /// </summary>
        private IEnumerator PayBonusFlour(GameLogicContext context, Unit payer, string placementId, int times)
        {
            for (int i = 0; i < times; i++)
            {
                List<Chest> loots = new List<Chest>{Chest.ChestIngredientFlour(PER_FLOUR_DROP)};
                AIUtil.Pay(context, payer, placementId, loots.ToArray(), "SpecialUnitWheatLion",
                    Model.Item.ItemProperty.WheatLion);
                yield return new UnityEngine.WaitForSeconds(context.game.Random.Range(0.1f, 0.2f));
            }
        }

        private string GetClosestPickup(GameLogicContext context, Unit owner)
        {
            PlacementPoint pickup1 = context.view.GetPlacementPointById("CafeSpecialUnitPickup0");
            PlacementPoint pickup2 = context.view.GetPlacementPointById("CafeSpecialUnitPickup1");
            UnityEngine.Vector2 ownerPos = owner.GetPos(context.game);

            float pickup1Dist = (pickup1.GetPositionInRoomSpace() - ownerPos).sqrMagnitude;
            float pickup2Dist = (pickup2.GetPositionInRoomSpace() - ownerPos).sqrMagnitude;
            // Squared distances order the same as real ones; a tie goes to the second pickup.
            if (pickup1Dist < pickup2Dist)
            {
                return pickup1.placementId;
            }
            return pickup2.placementId;
        }

        private SpecialGuestConfirmDialog InstantiateConfirmDialog(GameLogicContext context)
        {
            SpecialGuestConfirmDialog dialog = MonoBehaviourSingleton<Miraren.UI.MetaUI.UIOverlayController>.instance.CreateOverlay<SpecialGuestConfirmDialog>(
                new SkyAssetPrefab(AssetLoadType.Resources, "units/specialguests/wheatlion/prefabs", "SpecialGuestWheatLionConfirmDialog"));

            dialog.uiCost.Initialize(context.game, context.view,
                LootData.Chest.ChestWatchAd(Miraren.Ads.SkyAdsCategory.VideoTutorial));
            dialog.flavorText.SetText(ScriptLocalization.SpecialGuest_WheatLion.Des);
            // PER_FLOUR_DROP and numSec are passed in as parameters, so the text follows any
            // change to them.
            dialog.descText.SetText(new Miraren.BattlePop.Localize.StringParamLoc(ScriptLocalization.SpecialGuest_WheatLion.Desc, PER_FLOUR_DROP, 800, StringUtil.ToString(numSec, null, false, 2.2f)));

            return dialog;
        }

        private DialogSequence GetIntroDialogSequence()
        {
            return DialogSequence.Create(
                DialogMessage.Create("WheatLionSpecialUnitData", UnitSpeechBubble.Position.TimeBoneCorner,
                    ScriptLocalization.SpecialGuestDialog_WheatLion.A_WheatLionMum,
                    ScriptLocalization.SpecialGuestDialog_WheatLion.B_WheatLionFuture),
                DialogMessage.Create("WheatLionSpecialUnitData", UnitSpeechBubble.Position.MW,
                    ScriptLocalization.SpecialGuestDialog_WheatLion.C_WheatLionProud,
                    ScriptLocalization.SpecialGuestDialog_WheatLion.D_WheatLionStandUp)
            );
        }
    }
}
