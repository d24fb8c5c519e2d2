/*
 * Runs a special guest who waits to be clicked, plays an intro dialog until the guest is unlocked,
 * asks the player to confirm, and then hosts a timed plane minigame whose whole spawn schedule is
 * built up front from the game's random generator. OnBuffUpdate moves the guest through unit
 * states: none, waiting for a click, dialog, setup, then the game state. Tutorial and pause locks
 * taken on the click are released in HandlePlaneFoxLeaves, which also completes the AI action and
 * records the visit. After the minigame, the token reward can be doubled by watching an ad, and it
 * is granted once its animations end.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.Ads;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.LiveEvent.GachaPlanes;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffPlanes: BuffLimitedVisit
    {
        public const int MAX_CHARGES = 3;

        /// <summary>
        /// Copied into the game state as the minigame length; the generated spawn schedule
        /// separately targets 57 to 59.5 seconds.
        /// </summary>
        private int totalGameSec = 60;
        public BuffPlanes()
            :base(cdSec: 14400, maxCharges: MAX_CHARGES)
        {

        }

        /// <summary>
        /// Does nothing once the unit's AIActionSpecialUnit is missing or completed, which is how a
        /// finished or departed guest stops reacting to updates.
        /// </summary>
        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            var unit = context.game.GetUnitByInstanceId(unitInstanceId);
            var unitAI = context.ai.GetAIUnit(unit.instanceId);
            int idx = unitAI.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (idx < 0)
                return;

            var aiSpecialUnitAction = unitAI.GetAIActionByIndex(idx) as AIActionSpecialUnit;
            if(aiSpecialUnitAction.status == AIActionStatus.Completed)
                return;

            // A null state means the guest has not been engaged yet; departed guests are also set
            // to null, but their completed action has already returned above.
            if(unit.unitState == null)
            {
                unit.SetUnitState(new UnitStateSpecialWaitForClick());
                return;
            }

            // Both branches below replace the wait state on this same update, so this block and
            // its lock increments run once per click; HandlePlaneFoxLeaves makes the matching
            // decrements.
            if (unit.unitState is UnitStateSpecialWaitForClick waitForClickState && waitForClickState.isClicked)
            {
                context.ai.tutorialAI.IncTutorialLock("BuffPlanes.Game");
                context.ai.IncPauseLock("BuffPlanes.Game");
                
                // The intro plays only before the guest is unlocked; an unlocked guest goes
                // straight to confirmation.
                if (!context.game.IsGuestUnlocked("PlaneFoxSpecialUnitData"))
                {
                    unit.SetUnitState(new UnitStateDialog());
                    // The Dialog state keeps the click branch from firing again while the
                    // view-hosted coroutine plays the sequence and then opens the confirmation.
                    context.view.StartCoroutine(IntroDialog(context, GetIntroDialogSequence(), () =>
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

        /// <summary>
        /// Setting the setup state first keeps OnBuffUpdate out of the click branch while the
        /// dialog is open; accepting starts the minigame, and rejecting sends the guest away and
        /// releases the locks.
        /// </summary>
        void HandleSetStateConfirmationDialog(GameLogicContext context, Unit unit)
        {
            unit.SetUnitState(new UnitStateSpecialUnitSetup());
            OpenConfirmDialog(acceptedCallback: () =>
            {
                HandleSetStatePlaneFoxGame(context, unit);
            }, rejectedCallback: () =>
            {
                HandlePlaneFoxLeaves(context, unit);
            });
        }

        /// <summary>
        /// Builds the minigame state with a reward multiplier picked by how many times the guest
        /// was visited today.
        /// </summary>
        void HandleSetStatePlaneFoxGame(GameLogicContext context, Unit unit)
        {
            var timesSeen = GetTimesVisitedToday(context.game);
            // Earlier visits pay more: a count of 0 picks 12, a count of 3 picks 8, and any count
            // of 5 or more uses the last entry, 6.
            int[] rewardMuls = { 12, 10, 10, 8, 6, 6 };
            int clampedIndex = Mathf.Max(0, timesSeen);
            clampedIndex = Mathf.Min(timesSeen, rewardMuls.Length - 1);
            UnitStatePlaneFoxGame newState = new UnitStatePlaneFoxGame()
            {
                totalGameSec = totalGameSec,
                planeSpawnData = GeneratePlaneSpawns(context.game.Random, rewardMuls[clampedIndex])
            };
            // The state must be set before OpenGameOverlay, which reads it back from
            // unit.unitState.
            unit.SetUnitState(newState);
            OpenGameOverlay(context, unit);
        }

        /// <summary>
        /// Marking the AI action used and completed makes OnBuffUpdate return early from now on;
        /// once the action is found, the visit is recorded and both "BuffPlanes.Game" locks taken
        /// on the click are released.
        /// </summary>
        void HandlePlaneFoxLeaves(GameLogicContext context, Unit unitOwner)
        {
            unitOwner.SetUnitState(null);
            var unitAI = context.ai.GetAIUnit(unitOwner.instanceId);
            int idx = unitAI.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (idx < 0)
                return;

            var aiSpecialUnitAction = unitAI.GetAIActionByIndex(idx) as AIActionSpecialUnit;
            aiSpecialUnitAction.isUsed = true;
            aiSpecialUnitAction.status = AIActionStatus.Completed;

            OnUnitVisitDone(context.game);
            context.ai.tutorialAI.DecTutorialLock("BuffPlanes.Game");
            context.ai.DecPauseLock("BuffPlanes.Game");
        }

        SpecialGuestConfirmDialog OpenConfirmDialog(System.Action acceptedCallback, System.Action rejectedCallback)
        {
            // The prefab is loaded from the live-event asset bundle, and the two callbacks run
            // when the player accepts or rejects.
            var dialog = SpecialGuestViewUtil.InstantiateConfirmDialog(new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, "liveevent/gacha/planes/prefabs", "PlaneFoxConfirmDialog"), acceptedCallback, rejectedCallback);
            dialog.Open();
            return dialog;
        }

        public void OpenGameOverlay(GameLogicContext context, Unit unit)
        {
            var guestOverlayAsset = new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, "liveevent/gacha/planes/prefabs", "PlaneFoxGameOverlay");
            var overlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<SpecialGuestPlaneFoxOverlay>(guestOverlayAsset);
            // The overlay receives the minigame state, which includes the pre-generated spawn
            // schedule.
            overlay.Initialize(context.game, context.view, unit.unitState as UnitStatePlaneFoxGame);
            overlay.Open();
            overlay.onGameDone -= (tokenGained) => OnGameDone(context, overlay, unit, tokenGained);
            // When the overlay reports that the minigame is finished, reward handling starts as a
            // coroutine with the tokens gained.
            overlay.onGameDone += (tokenGained) => OnGameDone(context, overlay, unit, tokenGained);
        }

        void OnGameDone(GameLogicContext context, SpecialGuestPlaneFoxOverlay overlay, Unit unit, int tokenGained)
        {
            context.view.StartCoroutine(HandleRewardGain(context, overlay, unit, tokenGained));
        }

        /// <summary>
        /// Virtual so that a subclass can pay the tokens as a different chest.
        /// </summary>
        protected virtual LootData.Chest ChestEventToken(int tokenGained)
        {
            return LootData.Chest.ChestEventTokenPlanes(tokenGained);
        }

        /// <summary>
        /// Shows the reward dialog, optionally doubles the chest through an ad, plays the loot
        /// animations, sends the guest away, and only then grants the loot.
        /// </summary>
        IEnumerator HandleRewardGain(GameLogicContext context, SpecialGuestPlaneFoxOverlay overlay, Unit unit, int tokenGained)
        {
            var loot = ChestEventToken(tokenGained);

            // Both flags are set from callbacks and polled once per frame by the loops below.
            bool isDialogDone = false;
            bool isWatchAdSuccess = false;
            // The first callback is the watch-ad choice: the dialog counts as done only when the
            // ad reports back, and a failed ad leaves the reward unchanged. The second callback
            // closes the dialog without an ad.
            SpecialGuestPlaneFoxOverlayController.OpenCollectRewardsDialog(context.game, context.view, loot, () =>
            {
                context.ai.WatchAd(
                    "SpecialGuest_PlaneFox",
                    SkyAdsCategory.SPECIAL_GUEST_REWARD,
                    (result) =>
                {
                    isWatchAdSuccess = result;
                    isDialogDone = true;
                });
            }, () =>
            {
                isDialogDone = true;
            });

            while (!isDialogDone)
                yield return null;

            if (isWatchAdSuccess)
            {
                // A successful ad doubles the chest, so 40 tokens become 80.
                loot.dropCount *= 2;
            }

            bool isLootGainDone = false;
            var lootGainView = context.view.GetSubView<LootGainSubView>();
            lootGainView.PlayLootGain(context.game, context.view, loot, null, default(LootGainSubView.LootGainOverlayOptions), false, default(LootGainSubView.FlyupOptions), () => { isLootGainDone = true; });
            while (!isLootGainDone)
                yield return null;

            // The overlay closes and the guest leaves, releasing its locks, before the optional
            // fly-up animation plays.
            overlay.Close();
            HandlePlaneFoxLeaves(context, unit);
            if (lootGainView.IsSupportFlyUpLootGain(loot))
            {
                isLootGainDone = false;
                lootGainView.PlayFlyUpLootGain(context.view, loot, null, default(LootGainSubView.FlyupOptions), () => { isLootGainDone = true; });
                while (!isLootGainDone)
                    yield return null;
            }

            // Loot is granted last, after every animation has finished, using the possibly doubled
            // count.
            context.game.GrantLoot(loot);
        }

        /// <summary>
        /// Three messages alternate between the guest and the chef, each naming its speaker by unit
        /// data id.
        /// </summary>
        DialogSequence GetIntroDialogSequence()
        {
            return DialogSequence.Create(
                DialogMessage.Create("PlaneFoxSpecialUnitData", UnitSpeechBubble.Position.METER_LEFT,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_PlaneFox.A_PlaneFoxBanksRight,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_PlaneFox.B_PlaneFoxEnemySix,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_PlaneFox.C_PlaneFoxFires
                ),
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.METER_RIGHT,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_PlaneFox.D_ChefGoingDown,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_PlaneFox.E_ChefFeints
                ),
                DialogMessage.Create("PlaneFoxSpecialUnitData", UnitSpeechBubble.Position.METER_LEFT,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_PlaneFox.F_PlaneFoxLesson,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_PlaneFox.G_PlaneFoxStrawberryMilk
                )
            );
        }

        /// <summary>
        /// Spawn kinds rolled by GetNextCategory; Special covers fast planes and zeppelins.
        /// </summary>
        enum SpawnEventCategory
        {
            Plane,
            Special,
            Bomb,
        }

        /// <summary>
        /// The second argument is derived from rewardMul: regular planes take it as given, fast
        /// planes and zeppelins take three times it, and bombs take -5 times it. A multiplier of 10
        /// gives 10, 30, 30 and -50.
        /// </summary>
        static PlaneSpawnData GeneratePlaneRegular(RandomUtil.Generator random, float spawnSec, int rewardMul)
        {
            return new PlaneSpawnData(1, rewardMul, random.Range(1, 1.5f), spawnSec, 1);
        }

        static PlaneSpawnData GeneratePlaneFast(RandomUtil.Generator random, float spawnSec, int rewardMul)
        {
            return new PlaneSpawnData(2, rewardMul * 3, random.Range(4, 6f), spawnSec, 1);
        }

        /// <summary>
        /// Unlike the other generators, the zeppelin draws nothing from random.
        /// </summary>
        static PlaneSpawnData GeneratePlaneZepplin(RandomUtil.Generator random, float spawnSec, int rewardMul)
        {
            return new PlaneSpawnData(3, rewardMul * 3, 1, spawnSec, 5);
        }


        static PlaneSpawnData GenerateBombRegular(RandomUtil.Generator random, float spawnSec, int rewardMul)
        {
            return new PlaneSpawnData(0, -5 * rewardMul, random.Range(0.5f, 1.5f), spawnSec, 1);
        }

        static PlaneSpawnData GenerateBombFast(RandomUtil.Generator random, float spawnSec, int rewardMul)
        {
            return new PlaneSpawnData(0, -5 * rewardMul, random.Range(1, 2f), spawnSec, 1);
        }

        /// <summary>
        /// Rolls in two stages: bomb against non-bomb, then, for a non-bomb, special against
        /// regular plane. The bomb weight is 2.6 to the power of the spawns since the last bomb,
        /// divided by 100, against a plane weight of 1. After 0 spawns the bomb chance is about 1
        /// percent; after 5 spawns the weight is about 1.188 against 1, which is about 54 percent.
        /// </summary>
        static SpawnEventCategory GetNextCategory(Dictionary<SpawnEventCategory, int> lastSpawnCount, bool isSortie, RandomUtil.Generator random)
        {
            float planeRate = 1.0f;
            float bombRate = Mathf.Pow(2.6f, lastSpawnCount[SpawnEventCategory.Bomb]) / 100f;
            // A sortie doubles the bomb weight, and the special weight below is tripled for it.
            if (isSortie)
                bombRate *= 2;

            var totalRange = planeRate + bombRate;
            var dropThreshold = random.Range(0f, totalRange);

            // A roll at or below planeRate lands in the non-bomb share.
            if (dropThreshold - planeRate <= 0)
            {
                // Specials grow more slowly: after 4 spawns without one, the weight is 1.75^4/100,
                // about 0.094, which is a chance of about 8.6 percent.
                float specialRate = Mathf.Pow(1.75f, lastSpawnCount[SpawnEventCategory.Special]) / 100f;
                if (isSortie)
                    specialRate *= 3;
                
                totalRange = planeRate + specialRate;
                dropThreshold = random.Range(0f, totalRange);
                if (dropThreshold - planeRate <= 0)
                {
                    return SpawnEventCategory.Plane;
                }

                return SpawnEventCategory.Special;
            }
            return SpawnEventCategory.Bomb;
        }

        /// <summary>
        /// Builds one period's spawns in three steps: a shuffled list of battle letters, a spawn
        /// time for each letter, and then a group of planes for each letter whose kinds are rolled
        /// by GetNextCategory. The counters in timesSinceLastSpawn are updated in place, so the
        /// odds carry over into the next period.
        /// </summary>
        static List<PlaneSpawnData> GeneratePlanesInPeriod(float startAt, float endAt, RandomUtil.Generator random, int intensity, Dictionary<SpawnEventCategory, int> timesSinceLastSpawn, int rewardMul)
        {
            int numBattle = 0;
            // Higher intensity means more battles, and intensity 0 gets the fewest.
            if (intensity == 2)
                numBattle = random.Range(6, 8);
            else if (intensity == 1)
                numBattle = random.Range(5,7);
            else
                numBattle = random.Range(2, 4);
            // Disruption is how many special 's' battles the period gets. Intensity 1 has a 66
            // percent chance of none and otherwise gets one. Intensity 2 gets three at 20 percent,
            // two at 60 percent and one at 20 percent. Intensity 0 always gets none.
            int disruption = 0;
            var disruptionChance = Fix64Util.Range(random, FixMath.NET.Fix64.Zero, FixMath.NET.Fix64.One);
            if(intensity == 1)
            {
                if (disruptionChance <= Fix64Util.Percent(66))
                    disruption = 0;
                else
                    disruption = 1;
            } else if (intensity == 2)
            {
                if (disruptionChance <= Fix64Util.Percent(20))
                    disruption = 3;
                else if (disruptionChance <= Fix64Util.Percent(80))
                    disruption = 2;
                else
                    disruption = 1;
            }

            // 'r' marks a regular battle and 's' a special one, and the letters add up to
            // numBattle.
            List<char> letterList = new List<char>();
            if(disruption == 0)
            {
                while(letterList.Count < numBattle)
                {
                    letterList.Add('r');
                }
                letterList = ArrayUtil.ShuffleList(letterList, random);
            } else
            {
                var numBattleRemaining = numBattle;   
                // Each chunk holds one 's' plus 'r' letters up to its size. For 7 battles and 2
                // disruptions, the first chunk has 3 letters and the last gets the remaining 4.
                int numBattlePerChunk = numBattle / disruption;
                var chunks = new List<List<char>>();
                for(var chunkIdx = 0; chunkIdx < disruption; ++chunkIdx)
                {
                    List<char> chunk = new List<char>();
                    chunk.Add('s');
                    
                    var numBattleInThis = numBattlePerChunk;
                    if (chunkIdx == disruption - 1)
                    {
                        numBattleInThis = numBattleRemaining;
                    }

                    while (chunk.Count < numBattleInThis)
                    {
                        chunk.Add('r');
                    }
                    // The 's' can land anywhere within its chunk, and shuffling the chunks lets
                    // the larger last chunk end up anywhere.
                    chunk = ArrayUtil.ShuffleList(chunk, random);
                    chunks.Add(chunk);
                    numBattleRemaining -= chunk.Count;
                }
                // the last chunk has ALL the leftovers! :o
                chunks = ArrayUtil.ShuffleList(chunks, random);

                foreach(var chunk in chunks)
                {
                    letterList.AddRange(chunk);
                }
            }


            // timeDelta is the average gap between battles, and each gap is drawn between 75 and
            // 125 percent of it, so a 12-second period with 6 battles gets gaps of 1.5 to 2.5
            // seconds.
            float totalDelta = endAt - startAt;
            float timeDelta = totalDelta / numBattle;
            List<float> spawnSec = new List<float>();
            float prevTime = startAt;
            for (int i = 0; i < letterList.Count; ++i)
            {
                float delta = 0;
                if(i == 0)
                {
                    // Only the first period starts at 0, and its first battle comes within the
                    // first fifth of a gap instead of a full gap in.
                    if(prevTime == 0)
                    {
                        delta = random.Range(0, timeDelta*0.2f);
                    } else
                    {
                        delta = random.Range(timeDelta * 0.75f, timeDelta * 1.25f);
                    }
                }
                else
                    delta = random.Range(timeDelta * 0.75f, timeDelta * 1.25f);
                spawnSec.Add(delta + prevTime);
                prevTime += delta;
            }

            // If the last spawn overruns the period end or leaves more than 3 seconds idle, every
            // offset from the period start is scaled by period length over elapsed time.
            var overflow = endAt - spawnSec[spawnSec.Count - 1];
            var trimFactor = 1f;
            // For a period from 0 to 12 whose last spawn lands at 13, the factor is 12/13, about
            // 0.92; a last spawn at 8 gives 1.5. Either way, the last spawn moves onto endAt.
            if(overflow < 0 || overflow > 3)
            {
                var playtime = spawnSec[spawnSec.Count - 1] - startAt;
                trimFactor = totalDelta / playtime;
            }

            for(int i = 0; i < spawnSec.Count; ++i)
            {
                spawnSec[i] = startAt + (spawnSec[i] - startAt) * trimFactor;
            }


            // now generate which letter will generate what type of plane, as well as the spawnsec of it all

            List<int> rewardList = new List<int>();
            int shuffleIndex = 0;
            // The reward pool holds two copies of each value from rewardMul - 2 to rewardMul + 2,
            // floored at 1: a multiplier of 10 gives 8 to 12 in ten entries, and a multiplier of 1
            // gives 1 to 3 in six entries.
            var rewardBottom = System.Math.Max(1, rewardMul - 2);
            for(var rewardVal = rewardBottom; rewardVal <= (rewardMul +2); ++rewardVal) 
            {
                for(int i = 0; i < 2; ++i)
                {
                    rewardList.Add(rewardVal);
                }
            }
            rewardList = ArrayUtil.ShuffleList(rewardList, random);

            List<PlaneSpawnData> spawnData = new List<PlaneSpawnData>();

            for (var letterIdx = 0; letterIdx < letterList.Count; ++letterIdx)
            {
                var letter = letterList[letterIdx];
                var time = spawnSec[letterIdx];
                // One draw per letter sets its group size: an 'r' gets 1 plane at 10 percent, 2 at
                // 35 percent, 3 at 35 percent and 4 at 20 percent, while other letters draw from
                // the larger counts below.
                var chance = Fix64Util.Range(random, FixMath.NET.Fix64.Zero, FixMath.NET.Fix64.One);
                int numPlanes = 0;
                if (letter == 'b')
                {
                    numPlanes = 0;
                }
                else if (letter == 'r')
                {
                    if (chance <= Fix64Util.Percent(10))
                        numPlanes = 1;
                    else if (chance <= Fix64Util.Percent(45))
                        numPlanes = 2;
                    else if (chance <= Fix64Util.Percent(80))
                        numPlanes = 3;
                    else
                        numPlanes = 4;
                } else {
                    if (chance <= Fix64Util.Percent(35))
                        numPlanes = 5;
                    else if (chance <= Fix64Util.Percent(35))
                        numPlanes = 6;
                    else
                        numPlanes = 7;
                }

                for (int battleIdx = 0; battleIdx < numPlanes; ++battleIdx)
                {
                    // Each plane in a group rolls its own kind, and all of them share the letter's
                    // spawn time.
                    var category = GetNextCategory(timesSinceLastSpawn, letter == 'b', random);
                    PlaneSpawnData planeData = null;

                    // Regular planes are dealt rewards from the pool in shuffled order, and an
                    // exhausted pool is reshuffled and dealt again, so each value appears twice
                    // per full pass.
                    if (shuffleIndex >= rewardList.Count)
                    {
                        shuffleIndex = 0;
                        rewardList = ArrayUtil.ShuffleList(rewardList, random);
                    }

                    // Each spawn resets its own counter and increments the other two, which drives
                    // GetNextCategory's growing weights.
                    switch (category)
                    {
                        case SpawnEventCategory.Plane:
                            // generate a battle
                            planeData = GeneratePlaneRegular(random, time, rewardList[shuffleIndex++]);
                            ++timesSinceLastSpawn[SpawnEventCategory.Bomb];
                            ++timesSinceLastSpawn[SpawnEventCategory.Special];
                            timesSinceLastSpawn[SpawnEventCategory.Plane] = 0;
                            break;
                        case SpawnEventCategory.Special:
                            chance = Fix64Util.Range(random, FixMath.NET.Fix64.Zero, FixMath.NET.Fix64.One);
                            // Specials split evenly between zeppelin and fast plane, and bombs
                            // split evenly between fast and regular bomb; both use rewardMul
                            // directly rather than the pool.
                            if (chance <= Fix64Util.Percent(50))
                                planeData = GeneratePlaneZepplin(random, time, rewardMul);
                            else
                                planeData = GeneratePlaneFast(random, time, rewardMul);
                            ++timesSinceLastSpawn[SpawnEventCategory.Bomb];// bombs 1 inc
                            timesSinceLastSpawn[SpawnEventCategory.Special] = 0; // 1 reset
                            ++timesSinceLastSpawn[SpawnEventCategory.Plane]; // planes 1 inc
                            break;
                        case SpawnEventCategory.Bomb:
                            chance = Fix64Util.Range(random, FixMath.NET.Fix64.Zero, FixMath.NET.Fix64.One);
                            if (chance <= Fix64Util.Percent(50))
                                planeData = GenerateBombFast(random, time, rewardMul);
                            else
                                planeData = GenerateBombRegular(random, time, rewardMul);
                            timesSinceLastSpawn[SpawnEventCategory.Bomb] = 0; // 2 reset
                            ++timesSinceLastSpawn[SpawnEventCategory.Special]; // specials 1 inc
                            ++timesSinceLastSpawn[SpawnEventCategory.Plane]; // planes 1 inc
                            break;
                    }
                    spawnData.Add(planeData);
                }
                
            }

            return spawnData;
        }

        /// <summary>
        /// Splits the run into four consecutive periods and generates each period's spawns in
        /// order, with all periods sharing one set of spawn counters.
        /// </summary>
        public static List<PlaneSpawnData> GeneratePlaneSpawns(RandomUtil.Generator random, int rewardMul)
        {
            List<PlaneSpawnData> totalSpawns = new List<PlaneSpawnData>();
            float[] periods = new float[4];

            float totalDelta = 0;
            float remainingBarTime = random.Range(57, 59.50f);
            // Each pass redraws all four periods, and the last pass also rescales them so that
            // they sum to remainingBarTime.
            for(int attempt = 0; attempt < 10; ++attempt)
            {
                totalDelta = 0;
                for (int i = 0; i < periods.Length; ++i)
                {
                    periods[i] = random.Range(10f, 16f);
                    totalDelta += periods[i];
                }
                if (attempt == 9)
                {
                    // For periods of 12, 14, 15 and 13 seconds (sum 54) and a target of 58, each
                    // period is scaled by about 1.074.
                    float scale = remainingBarTime / totalDelta;
                    for (int i = 0; i < periods.Length; ++i)
                    {
                        periods[i] = periods[i] * scale;
                    }
                }             
            }

            var intensities = new List<int>();
            // numSpecialBanner periods get intensity 2 and the rest of the four get 1; because
            // numNormalBanner is 0, no period has intensity 0.
            var numSpecialBanner = random.Range(1, 3);
            var numMediumBanner = 4 - numSpecialBanner;
            var numNormalBanner = 0;
            for(int i = 0; i < numSpecialBanner; ++i)
            {
                intensities.Add(2);
            }
            for (int i = 0; i < numMediumBanner; ++i)
            {
                intensities.Add(1);
            }
            for (int i = 0; i < numNormalBanner; ++i)
            {
                intensities.Add(0);
            }
            // Reshuffles until the first period is not intensity 2, giving up after ten tries and
            // keeping the last order.
            for(int i = 0; i < 10; ++i)
            {
                intensities = ArrayUtil.ShuffleList(intensities, random);
                if (intensities[0] != 2 && intensities[intensities.Count - 1] != 0)
                    break;
            }

            float currentTime = 0;
            // The bomb and special counters start at 0, which gives the first rolls the lowest
            // bomb and special odds.
            var timesSinceLastSpawn = new Dictionary<SpawnEventCategory, int>()
            {
                {SpawnEventCategory.Bomb, 0},
                {SpawnEventCategory.Plane, 10},
                {SpawnEventCategory.Special, 0},
            };
            for(int i = 0; i < intensities.Count; ++i)
            {
                // Each period starts where the previous one ended.
                var periodSpawns = GeneratePlanesInPeriod(currentTime, currentTime + periods[i], random, intensities[i], timesSinceLastSpawn, rewardMul);
                currentTime += periods[i];
                totalSpawns.AddRange(periodSpawns);
            }

            return totalSpawns;
        }

        /// <summary>
        /// Every charge count gives 0 here, unlike the charge-dependent waits drawn in
        /// BuffValentines.
        /// </summary>
        protected override int GetCDSecByCharges(RandomUtil.Generator random, short numCharges)
        {
            return 0;
        }
    }
}
