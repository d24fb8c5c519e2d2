/*
 * Runs the star alpaca special guest's timed treasure hunt. The guest waits to be clicked, plays
 * an intro dialog on the first meeting, and asks the player to start; it then buries star items
 * across unlocked rooms, some holding loot chests and two holding nothing. OnBuffUpdate moves the
 * unit from waiting for a click to the countdown, and OnBuffItemPickedUp turns each dug star into
 * a reward overlay or a bomb overlay. The stars list, claimedRewardIndex and isMustBeReward are
 * shared across these steps and are reset by SpawnStars at the start of each hunt. Every ending
 * path runs through HandleAlpacaLeaves, which marks the special-unit AI action done and releases
 * the tutorial lock taken on the click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using LootData;
using RandomUtil;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI;
using Miraren.UI.MetaUI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffStarAlpaca : BuffSpecialUnit
    {
        /// <summary>
        /// Length of the hunt in seconds. It is the starting value of the countdown in OnBuffUpdate
        /// and the time shown in the confirm and pause dialogs.
        /// </summary>
        public const int FIND_TREASURE_SECS = 60;
        /// <summary>
        /// Only passed to the confirm and pause dialogs for display. The number of stars actually
        /// spawned follows the loot count in SpawnStars.
        /// </summary>
        public const int TREASURE_COUNT = 3;

        /// <summary>
        /// One buried star item. A null reward makes it a bomb star, and isClaimed is set when it
        /// is dug up whether or not it held a reward.
        /// </summary>
        public class BuriedStar
        {
            /// <summary>
            /// Matched against the picked-up item's instance id, and used to remove the item from
            /// the world when the hunt ends.
            /// </summary>
            public long itemInstanceId;
            public LootData.Chest reward;
            public bool isClaimed;
        }

        SpecialGuestStarAlpacaButtonView buttonView_;
        /// <summary>
        /// One entry per spawned star, in spawn order. claimedRewardIndex points into this list, so
        /// it must not be reordered while a hunt runs.
        /// </summary>
        private List<BuriedStar> stars = new List<BuriedStar>();
        /// <summary>
        /// Indexes into stars for the rewarded stars, in the order they were dug. GetFoundRewards
        /// turns them into the list that the overlays show.
        /// </summary>
        private List<int> claimedRewardIndex = new List<int>();
        /// <summary>
        /// When true, the next empty star dug takes the reward of another unclaimed rewarded star.
        /// It is set at spawn and after each bomb, so the first dig and the dig after a bomb pay
        /// while any reward remains.
        /// </summary>
        private bool isMustBeReward = false;

        /// <summary>
        /// Counts only stars that carry a reward, so the two empty stars never count. For example,
        /// 5 stars with 3 chests, 2 of them dug, gives totals of 3 and 2.
        /// </summary>
        void CountRewards(out int totalRewards, out int totalRewardsClaimed)
        {
            totalRewards = 0;
            totalRewardsClaimed = 0;
            foreach (var star in stars)
            {
                if (star.reward != null)
                {
                    ++totalRewards;
                    if (star.isClaimed)
                        ++totalRewardsClaimed;
                }
            }
        }

        /// <summary>
        /// Reads stars by index, so it must run before stars is cleared at the end of the hunt.
        /// </summary>
        List<Chest> GetFoundRewards()
        {
            List<Chest> foundRewards = new List<Chest>();
            foreach (var index in claimedRewardIndex)
                foundRewards.Add(stars[index].reward);
            return foundRewards;
        }

        /// <summary>
        /// Returns early once the special-unit action is missing or Done, which HandleAlpacaLeaves
        /// sets. This keeps a departed guest from being put back into the click-waiting state.
        /// </summary>
        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            var unit = context.game.GetUnitByInstanceId(unitInstanceId);
            var aiUnit = context.ai.GetAIUnit(unit.instanceId);
            var index = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (index < 0 || (aiUnit.GetAIActionByIndex(index) as AIActionSpecialUnit).status == AIActionStatus.Done)
                return;

            // A null state marks the guest's fresh start. HandleAlpacaLeaves also sets null, but
            // it marks the action Done first, so the early return above stops this branch from
            // re-arming.
            if (unit.unitState == null)
            {
                unit.SetUnitState(new UnitStateSpecialWaitForClick());
            }
            else if (unit.unitState is UnitStateSpecialWaitForClick state && state.isClicked)
            {
                // Released in HandleAlpacaLeaves under the same key.
                context.ai.tutorialAI.IncTutorialLock("BuffStarAlpaca.Game");
                // Both branches replace the clicked state at once, so the lock above is taken only
                // once per click. On the first meeting the intro dialog plays and its completion
                // callback moves on to the confirm step.
                if (!context.game.IsGuestUnlocked("StarAlpacaSpecialUnitData"))
                {
                    unit.SetUnitState(new UnitStateDialog());
                    context.view.StartCoroutine(IntroDialog(context, GetIntroDialogSequence(),
                        () => SetStateHidingTreasures(context, unit)));
                }
                else
                {
                    SetStateHidingTreasures(context, unit);
                }
            }
            else if (unit.unitState is UnitStateStarAlpacaFindTreasures hunt && hunt.secLeft > 0)
            {
                // The countdown crosses zero once, so HandleTimeOut starts once.
                hunt.secLeft -= deltaTime;
                if (hunt.secLeft <= 0)
                    context.view.StartCoroutine(HandleTimeOut(context, unit));
            }
        }

        /// <summary>
        /// Ignores pickups outside the hunt state and items that are not one of this hunt's stars.
        /// </summary>
        public override void OnBuffItemPickedUp(GameLogicContext context, Int64 unitInstanceId, Item item)
        {
            var unit = context.game.GetUnitByInstanceId(unitInstanceId);
            if (unit.unitState == null || !(unit.unitState is UnitStateStarAlpacaFindTreasures))
                return;

            int starIndex = -1;
            for (var i = 0; i < stars.Count; i++)
            {
                if (stars[i].itemInstanceId == item.instanceId)
                {
                    starIndex = i;
                    break;
                }
            }
            if (starIndex < 0)
                return;

            var star = stars[starIndex];
            CountRewards(out int totalRewardsCount, out int totalRewardsClaimed);

            // Worked case: the first dig hits an empty star while isMustBeReward is true. The loop
            // finds the first other rewarded, unclaimed star, moves its chest here and leaves that
            // star empty, so the reward total is unchanged. If no such star remains, the dig stays
            // a bomb.
            if (isMustBeReward && star.reward == null)
            {
                foreach (var otherStar in stars)
                {
                    if (star == otherStar)
                        continue;
                    if (otherStar.reward == null)
                        continue;
                    if (otherStar.isClaimed)
                        continue;
                    SkyDebug.LogWarning("[BuffStarAlpaca] Swapping Angry Star for Reward");
                    star.reward = otherStar.reward;
                    otherStar.reward = null;
                    break;
                }
            }

            // The star is marked claimed before HandlePickUp starts. That coroutine runs its
            // CountRewards synchronously up to its first yield, and the count must include this
            // star.
            star.isClaimed = true;
            if (star.reward == null)
            {
                // A bomb arms the swap, so the dig after a bomb pays while a reward is left.
                isMustBeReward = true;
                HandleTriggeredBomb(context, unit, item);
            }
            else
            {
                isMustBeReward = false;
                // Only rewarded digs are recorded here, so the list holds finds in the order they
                // were made.
                claimedRewardIndex.Add(starIndex);
                context.view.StartCoroutine(HandlePickUp(context, unit, star.reward));
            }
        }

        /// <summary>
        /// Shows the found-item overlay under a pause lock. Once every rewarded star is claimed, it
        /// ends the hunt early through the ceremony.
        /// </summary>
        IEnumerator HandlePickUp(GameLogicContext context, Unit unit, Chest reward)
        {
            context.ai.IncPauseLock("BuffStarAlpaca.HandlePickUp");

            var tutorialView = context.view.GetSubView<TutorialSubView>();

            CountRewards(out int totalRewardsCount, out int totalRewardsClaimed);

            TutorialSubViewController.StartInputLock();
            var overlay = UIOverlayController.instance.CreateOverlay<SpecialGuestStarAlpacaCollectItemOverlay>(collectItemOverlayPrefab);
            // totalRewardsClaimed - 1 is this find's zero-based position, so the first find passes
            // 0 and the third passes 2.
            overlay.Initialize(context.game, context.view, buttonView_, reward, totalRewardsClaimed - 1);
            overlay.Open();
            TutorialSubViewController.EndInputLock();
            while (overlay.isOpen)
                yield return null;

            context.ai.DecPauseLock("BuffStarAlpaca.HandlePickUp");

            // With 2 of 3 claimed this returns and the hunt goes on; 3 of 3 falls through to the
            // ceremony. The counts were taken before the overlay opened.
            if (totalRewardsClaimed < totalRewardsCount)
                yield break;

            HandleEndGameCeremony(context, unit);
        }

        /// <summary>
        /// Keeps the guest in its hiding state while the confirm dialog is open. Accepting starts
        /// the countdown, spawns the stars and shows the hunt button. Declining sends the guest
        /// away with no stars placed.
        /// </summary>
        private void SetStateHidingTreasures(GameLogicContext context, Unit unit)
        {
            unit.SetUnitState(new UnitStateStarAlpacaHidingTreasures());
            HandleShowConfirmDialog(context,
                () =>
                {
                    unit.SetUnitState(new UnitStateStarAlpacaFindTreasures()
                    {
                        secLeft = FIND_TREASURE_SECS,
                    });
                    SpawnStars(context);
                    HandleButtonViewShow(context, unit);
                },
                () =>
                {
                    HandleAlpacaLeaves(context, unit);
                });
        }

        /// <summary>
        /// Shows the bomb overlay with the rewards found so far and holds a pause lock until the
        /// player chooses. A true ad result closes the overlay and resumes the hunt with the stars
        /// still in place. A false result or No Thanks ends in HandleEndGameLoss, which drops every
        /// reward.
        /// </summary>
        void HandleTriggeredBomb(GameLogicContext context, Unit unitOwner, Item item)
        {
            context.ai.IncPauseLock("StarAlpacaBomb");

            CountRewards(out int totalRewardsCount, out int totalRewardsClaimed);
            var foundRewards = GetFoundRewards();

            var overlay = UIOverlayController.instance.CreateOverlay<SpecialGuestStarAlpacaCollectBombOverlay>(collectBombOverlayPrefab);
            overlay.Initialize(context.game, context.view, foundRewards,
                onWatchAdCb: () =>
                {
                    context.ai.WatchAd("StarAlpacaBombContinue", Ads.SkyAdsCategory.StarAlpaca, (result) =>
                    {
                        overlay.Close();
                        context.ai.DecPauseLock("StarAlpacaBomb");

                        if (result)
                            return;
                        HandleEndGameLoss(context, unitOwner);
                    });
                },
                onNoThanksCb: () =>
                {
                    overlay.Close();
                    HandleEndGameLoss(context, unitOwner);
                    context.ai.DecPauseLock("StarAlpacaBomb");
                });
            overlay.Open();
        }

        /// <summary>
        /// Runs once the countdown reaches zero: it hides the HUD, waits out the time-out overlay,
        /// then shows the end-game overlay. Unlike a bomb loss, this keeps the finds. Closing the
        /// overlay plays a fly-up for each find and HandleEndGameWin grants them. The HUD returns
        /// and the pause lock is released only after that overlay closes.
        /// </summary>
        IEnumerator HandleTimeOut(GameLogicContext context, Unit unitOwner)
        {
            context.ai.IncPauseLock("StarAlpacaTimeout");

            var hudView = context.view.GetSubView<HeadsUpDisplaySubView>();

            HeadsUpDisplayViewController.Hide(hudView);

            var timeOutOverlay = UIOverlayController.instance.CreateOrOpenOverlay<UIOverlay>(timeoutOverlayPrefab);
            while (timeOutOverlay.isOpen)
                yield return null;

            CountRewards(out int totalRewardsCount, out int totalRewardsClaimed);
            var foundRewards = GetFoundRewards();

            var endGameOverlay = UIOverlayController.instance.CreateOverlay<SpecialGuestStarAlpacaEndGameOverlay>(endGameOverlayPrefab);
            endGameOverlay.Initialize(context.game, context.view, foundRewards, totalRewardsCount);
            endGameOverlay.AppendOnCloseOneTimeCallback(() =>
            {
                // Found reward i flies up from preview anchor i, so the overlay's anchors follow
                // the order of foundRewards.
                for (var i = 0; i < foundRewards.Count; i++)
                {
                    context.view.GetSubView<LootGainSubView>().PlayLootGain(context.game, context.view, foundRewards[i], null,
                        default(LootGainSubView.LootGainOverlayOptions), true,
                        new LootGainSubView.FlyupOptions((Vector2)UIExtensions.GetWorldPosFromTargetCameraSpace(endGameOverlay.itemPreviews.anchorRewards[i].transform, endGameOverlay.itemPreviews.anchorRewards[i].transform.position, null)));
                }
                HandleEndGameWin(context, unitOwner);
            });
            endGameOverlay.Open();
            while (endGameOverlay.isOpen)
                yield return null;

            HeadsUpDisplayViewController.Display(hudView);

            context.ai.DecPauseLock("StarAlpacaTimeout");
        }

        /// <summary>
        /// Removes every star item still in the world and clears the list without granting
        /// anything, so all found rewards are lost.
        /// </summary>
        void HandleEndGameLoss(GameLogicContext context, Unit unitOwner)
        {
            foreach (var star in stars)
            {
                var item = context.game.itemsManager.GetItemById(star.itemInstanceId);
                // Star items that are no longer present come back null and are skipped.
                if (item != null)
                    context.game.RemoveItem(item);
            }
            stars.Clear();
            HandleAlpacaLeaves(context, unitOwner);
            HandleButtonViewHide(context);
        }

        /// <summary>
        /// Clearing the state and marking the action used and Done makes OnBuffUpdate return early
        /// from then on. The tutorial lock from the click is released only when the action is
        /// found; with no action the method returns before the release.
        /// </summary>
        void HandleAlpacaLeaves(GameLogicContext context, Unit unitOwner)
        {
            unitOwner.SetUnitState(null);
            var unit = context.ai.GetAIUnit(unitOwner.instanceId);
            var actionIndex = unit.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (actionIndex < 0)
                return;

            var action = unit.GetAIActionByIndex(actionIndex) as AIActionSpecialUnit;
            action.isUsed = true;
            action.status = AIActionStatus.Done;

            context.ai.tutorialAI.DecTutorialLock("BuffStarAlpaca.Game");
        }

        /// <summary>
        /// Runs when all rewarded stars are dug before time runs out. It shows the same end overlay
        /// and fly-ups as HandleTimeOut, but without the time-out overlay, HUD hiding or a pause
        /// lock of its own.
        /// </summary>
        void HandleEndGameCeremony(GameLogicContext context, Unit unitOwner)
        {
            CountRewards(out int totalRewardsCount, out int totalRewardsClaimed);

            List<Chest> foundRewards = new List<Chest>();
            foreach (var index in claimedRewardIndex)
                foundRewards.Add(stars[index].reward);

            var overlay = UIOverlayController.instance.CreateOverlay<SpecialGuestStarAlpacaEndGameOverlay>(endGameOverlayPrefab);
            overlay.Initialize(context.game, context.view, foundRewards, totalRewardsCount);
            overlay.AppendOnCloseOneTimeCallback(() =>
            {
                for (var i = 0; i < foundRewards.Count; i++)
                {
                    context.view.GetSubView<LootGainSubView>().PlayLootGain(context.game, context.view, foundRewards[i], null,
                        default(LootGainSubView.LootGainOverlayOptions), true,
                        new LootGainSubView.FlyupOptions((Vector2)UIExtensions.GetWorldPosFromTargetCameraSpace(overlay.itemPreviews.anchorRewards[i].transform, overlay.itemPreviews.anchorRewards[i].transform.position, null)));
                }
                HandleEndGameWin(context, unitOwner);
            });
            overlay.Open();
        }

        /// <summary>
        /// Removes all star items and grants only the stars that carry a reward and were dug; undug
        /// chests go with the cleared list. Because OnBuffItemPickedUp can move rewards between
        /// stars, granting follows each star's current reward.
        /// </summary>
        void HandleEndGameWin(GameLogicContext context, Unit unitOwner)
        {
            foreach (var star in stars)
            {
                var item = context.game.itemsManager.GetItemById(star.itemInstanceId);
                if (item != null)
                    context.game.RemoveItem(item);

                if (star.reward != null && star.isClaimed)
                {
                    context.game.GrantLoot(star.reward, fromContext: "SpecialGuest_StarAlpaca");
                }
            }
            stars.Clear();
            HandleAlpacaLeaves(context, unitOwner);
            HandleButtonViewHide(context);
        }

        /// <summary>
        /// Pairs shuffled star item ids with a shuffled loot list made of the generated chests plus
        /// two empty slots, then hands placement to a coroutine. The stars list stays empty until
        /// that coroutine fills it, so pickups before then match nothing.
        /// </summary>
        void SpawnStars(GameLogicContext context)
        {
            claimedRewardIndex.Clear();
            stars.Clear();
            // The first dig of each hunt pays while a reward is left.
            isMustBeReward = true;
            var starItemIds = new List<string>()
                {"BuriedStar1ItemData", "BuriedStar2ItemData", "BuriedStar3ItemData", "BuriedStar4ItemData"};
            starItemIds = ArrayUtil.ShuffleList(starItemIds, context.game.Random);

            var chests = BuffStork.GenerateLoots(context, false, false, false, false);
            var loots = new List<Chest>() {null, null}; // 2 empty rewards
            loots.AddRange(chests);
            loots = ArrayUtil.ShuffleList(loots, context.game.Random);

            context.view.StartCoroutine(HandleSpawnStars(context, starItemIds, loots));
        }

        /// <summary>
        /// Places the stars behind a transition overlay, with the AI paused and input locked for
        /// the whole time.
        /// </summary>
        IEnumerator HandleSpawnStars(GameLogicContext context, List<string> starItemIds, List<Chest> allLoots)
        {
            context.ai.IncPauseLock("BuffStarAlpaca.SpawnStars");
            TutorialSubViewController.StartInputLock();

            var transition = UIOverlayController.instance.CreateOrOpenOverlay<UIOverlay>(transitionOverlayPrefab);
            while (transition.openState != UIOverlay.OpenState.Open)
                yield return null;

            // The deadline is taken in real time once the overlay is fully open, so it stays up
            // for at least one second even if placement is quick. Time.timeScale does not affect
            // it.
            var waitTillTime = Time.realtimeSinceStartup + 1.0f;

            var pickedPoints = GetStarSpawnPoints(context, allLoots.Count);
            for (var i = 0; i < allLoots.Count; i++)
            {
                // pickedPoints has one entry per loot, so star i goes to point i.
                var point = pickedPoints[i];
                var room = context.game.GetRoomByTemplateId(point.Item1);
                var pos = point.Item2;
                // With more loots than the four item ids, the looks repeat: loot 4 reuses the
                // first id and loot 5 the second.
                var starItem = room.CreateItem(ItemData.GetItemById(starItemIds[i % starItemIds.Count]), null, pos, null,
                             $"StarAlpaca_{i}");
                stars.Add(new BuriedStar {itemInstanceId = starItem.instanceId, isClaimed = false, reward = allLoots[i]});
            }

            while (Time.realtimeSinceStartup < waitTillTime)
                yield return null;

            transition.GetComponent<Animator>().SetTrigger("Hide");
            // The null check also ends the wait if the overlay object is destroyed instead of
            // reaching Closed.
            while (transition != null && transition.openState != UIOverlay.OpenState.Closed)
                yield return null;

            context.ai.DecPauseLock("BuffStarAlpaca.SpawnStars");
            TutorialSubViewController.EndInputLock();
        }

        /// <summary>
        /// Returns numPoints room and position pairs. A non-null restrictedRooms limits picks to
        /// the unlocked rooms listed in it, while null allows every unlocked room. Each earlier
        /// position is passed to GetSpecialDropItemRoomPos through restrictedPlaces.
        /// </summary>
        private static List<Tuple<string, Vector2>> GetStarSpawnPoints(GameLogicContext context, int numPoints,
            HashSet<string> restrictedRooms = null)
        {
            var points = new List<Tuple<string, Vector2>>();
            var restrictedPlaces = new List<Vector2>();
            var eligibleRooms = new List<string>();
            foreach (var roomData in RoomData.GetAll())
            {
                if (!context.game.IsRoomUnlocked(roomData.templateId))
                    continue;
                if (restrictedRooms != null && !restrictedRooms.Contains(roomData.templateId))
                    continue;
                eligibleRooms.Add(roomData.templateId);
            }

            eligibleRooms = ArrayUtil.ShuffleList(eligibleRooms, context.game.Random);

            for (var i = 0; i < numPoints; i++)
            {
                // Rooms that already hold earlier points are weighted down, which spreads the
                // stars across rooms.
                var templateId = PickRandomRoom(context.game.Random, eligibleRooms, points);
                var spawnPoint = SpecialDropSpawner.GetSpecialDropItemRoomPos(context, templateId, restrictedPlaces, 2);
                restrictedPlaces.Add(spawnPoint);
                points.Add(Tuple.Create(templateId, spawnPoint));
            }
            return points;
        }

        /// <summary>
        /// Weighted draw that favours rooms holding fewer of the already picked points. Each room
        /// gets weight 1/4^n, where n is its number of earlier points. With A holding 2, B holding
        /// 1 and C none, the weights are 0.0625, 0.25 and 1, for a total of 1.3125.
        /// </summary>
        private static string PickRandomRoom(RandomUtil.Generator random, List<string> eligibleRooms,
            List<Tuple<string, Vector2>> pickedPoints)
        {
            IDictionary<string, float> roomWeights = new Dictionary<string, float>();

            // Weigh each room less for each point we prefer not to be in the same room
            foreach (var point in pickedPoints)
            {
                if (!roomWeights.ContainsKey(point.Item1))
                    roomWeights.Add(point.Item1, 0.0f);
                roomWeights[point.Item1] += 1;
            }

            float maxRoomWeight = 0.0f;
            foreach (var room in eligibleRooms)
            {
                if (!roomWeights.ContainsKey(room))
                    roomWeights.Add(room, 0.0f);
                var currWeight = (int) roomWeights[room];
                var actualWeight = 1 / Mathf.Pow(4, currWeight);
                maxRoomWeight += actualWeight;
                roomWeights[room] = actualWeight;
            }

            // The roll is walked down the rooms in order and the first room that brings it to zero
            // or below wins. In the example, a roll of 0.2 passes A (0.1375 left) and stops at B.
            var weightedRoll = random.Range(0, maxRoomWeight);

            foreach (var room in eligibleRooms)
            {
                weightedRoll -= roomWeights[room];
                if (weightedRoll <= 0)
                    return room;
            }

            // Reached only when the walk never gets to zero, as with an empty room list.
            return null;
        }

        void HandleButtonViewShow(GameLogicContext context, Unit unit)
        {
            // The promote lock is taken on every call and released in HandleButtonViewHide, which
            // every hunt ending calls.
            context.game.IncPromoteLock("StarAlpacaFindTreasures");

            // The button is built once per hunt, and its click handler keeps this call's context
            // and unit.
            if (buttonView_ == null)
            {
                var buttonPrefab = new SkyAssetPrefab(AssetLoadType.BundlePersistent,
                    new[] {"units/specialguests/staralpaca/prefabs", "StarAlpacaButtonView"});
                buttonView_ = buttonPrefab.Instantiate<SpecialGuestStarAlpacaButtonView>();
                buttonView_.Initialize(context.game, context.view);
                buttonView_.button.onClick.AddListener(() =>
                {
                    // Released by either dialog outcome through the callbacks below. It stays held
                    // while the quit confirmation popup is up, because neither callback has run
                    // yet.
                    context.ai.IncPauseLock("BuffStarAlpaca.ConfirmDialog");

                    HandleShowPauseDialog(context,
                        () =>
                        {
                            context.ai.DecPauseLock("BuffStarAlpaca.ConfirmDialog");
                        },
                        () =>
                        {
                            context.ai.DecPauseLock("BuffStarAlpaca.ConfirmDialog");
                            HandleEndGameLoss(context, unit);
                        }
                    );
                });
            }
        }

        /// <summary>
        /// Destroying the button and clearing the field means the next hunt builds a fresh one.
        /// </summary>
        void HandleButtonViewHide(GameLogicContext context)
        {
            context.game.DecPromoteLock("StarAlpacaFindTreasures");
            if (buttonView_ != null)
            {
                GameObject.Destroy(buttonView_.gameObject);
                buttonView_ = null;
            }
        }

        /// <summary>
        /// Each callback runs before the dialog is closed.
        /// </summary>
        void HandleShowConfirmDialog(GameLogicContext context, Action acceptedCallback, Action rejectedCallback)
        {
            var dialog = SpecialGuestStarAlpacaUtil.OpenConfirmDialog(TREASURE_COUNT, FIND_TREASURE_SECS);
            dialog.onAccepted = () =>
            {
                acceptedCallback.Invoke();
                dialog.Close();
            };
            dialog.onRejected = () =>
            {
                rejectedCallback.Invoke();
                dialog.Close();
            };
        }

        void HandleShowPauseDialog(GameLogicContext context, Action acceptedCallback, Action rejectedCallback)
        {
            // The pause dialog shows the rewards found so far. Resuming runs acceptedCallback, and
            // quitting goes through a second confirmation.
            var foundRewards = GetFoundRewards();

            var dialog = SpecialGuestStarAlpacaUtil.OpenPauseDialog(context, foundRewards, TREASURE_COUNT, FIND_TREASURE_SECS);
            dialog.onAccepted = () =>
            {
                acceptedCallback.Invoke();
                dialog.Close();
            };
            dialog.onRejected = () =>
            {
                // Quitting from the pause dialog asks again; its Yes quits, its No resumes the
                // hunt.
                PopupMessageManager.instance.PopupMessage(ScriptLocalization.Word.Quit, 
                    ScriptLocalization.Common.AreYouSure,
                    ScriptLocalization.Word.Yes, 
                    new StringParamLoc(ScriptLocalization.SpecialGuest_StarAlpaca.AllTreasuresLost, 
                        new Color(.85f, .21f, .15f)),
                    true, ScriptLocalization.Word.No,
                    rejectedCallback: () =>
                    {
                        acceptedCallback.Invoke();
                        dialog.Close();
                    },
                    acceptedCallback: () =>
                    {
                        // Yes is the real quit, which leads to HandleEndGameLoss through the
                        // caller.
                        rejectedCallback.Invoke();
                        dialog.Close();
                    }); 
            };
        }

        #region Intro Video
        /// <summary>
        /// Prefabs loaded by name from the star alpaca bundle path. The transition overlay is used
        /// in HandleSpawnStars, collect item in HandlePickUp, collect bomb in HandleTriggeredBomb,
        /// time-out in HandleTimeOut, and end game in both HandleTimeOut and HandleEndGameCeremony.
        /// </summary>
        private SkyAssetPrefab transitionOverlayPrefab = new SkyAssetPrefab(AssetLoadType.BundlePersistent,
            new[] { "units/specialguests/staralpaca/prefabs", "StarAlpacaTransitionOverlay" });
        private SkyAssetPrefab collectItemOverlayPrefab = new SkyAssetPrefab(AssetLoadType.BundlePersistent,
            new[] { "units/specialguests/staralpaca/prefabs", "StarAlpacaCollectItemOverlay" });
        private SkyAssetPrefab collectBombOverlayPrefab = new SkyAssetPrefab(AssetLoadType.BundlePersistent,
            new[] { "units/specialguests/staralpaca/prefabs", "StarAlpacaCollectBombOverlay" });
        private SkyAssetPrefab timeoutOverlayPrefab = new SkyAssetPrefab(AssetLoadType.BundlePersistent,
            new[] { "units/specialguests/staralpaca/prefabs", "StarAlpacaTimeOutOverlay" });
        private SkyAssetPrefab endGameOverlayPrefab = new SkyAssetPrefab(AssetLoadType.BundlePersistent,
            new[] { "units/specialguests/staralpaca/prefabs", "StarAlpacaEndGameOverlay" });

        /// <summary>
        /// Two messages from the star alpaca speaker: three lines on the right, then one on the
        /// left. They play only on a click before the guest is unlocked.
        /// </summary>
        DialogSequence GetIntroDialogSequence()
        {
            return DialogSequence.Create(
                DialogMessage.Create("StarAlpacaSpecialUnitData", UnitSpeechBubble.Position.Right,
                    ScriptLocalization.SpecialGuestDialog_StarAlpaca.A_StarAlpacaToddlers,
                    ScriptLocalization.SpecialGuestDialog_StarAlpaca.B_StarAlpacaRunOff,
                    ScriptLocalization.SpecialGuestDialog_StarAlpaca.C_StarAlpacaHoldHands),
                DialogMessage.Create("StarAlpacaSpecialUnitData", UnitSpeechBubble.Position.Left,
                    ScriptLocalization.SpecialGuestDialog_StarAlpaca.D_StarAlpacaCart));
        }

        #endregion
    }
}
