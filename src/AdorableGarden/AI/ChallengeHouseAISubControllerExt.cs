/*
 * Runs the challenge-house event for the house game. A tick that runs four times a second syncs
 * the newest challenge manager from the player aux data. It asks the server to refresh when that
 * challenge is unknown or over, rebuilds the local event house when the challenge open for entry
 * changes, and claims submitted houses whose claim time has passed. The submit, claim and vote
 * requests go through PlayerAuxSubManager.ServerGeneric, and most of their results pass through
 * ProcessServerResultGeneric, which replaces the game's challenge managers and merges the mailbox.
 * Reward coroutines grant loot and play overlay views. A gacha section keeps a per-challenge store
 * record that is reset whenever the active event or challenge id changes.
 */
using RedBlueGames.Tools.TextTyper;
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using Miraren.Account;
using Miraren.AdorableGarden.Loot;
using Miraren.Util;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using System.Linq;
using System;
using Miraren.AdorableGarden.View;
using I2.Loc;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.Analytics;
using FullSerializer;
using Miraren.Ads;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
    public static class ChallengeHouseAISubControllerExt
    {
        /// <summary>
        /// Purchase limit per store record: RollGacha throws once challengeHStoreData.boughtTimes
        /// reaches this value, and PurchaseGacha raises boughtTimes by one per purchase.
        /// </summary>
        public const int GACHA_MAX_DAILY_PURCHASE = 1;
        /// <summary>
        /// Reroll limit per store record: WatchAdToRerollGacha throws once reRollTimes reaches 3.
        /// </summary>
        public const int GACHA_MAX_DAILY_AD_REROLL = 3;
        /// <summary>
        /// Number of decor items RollGachaOnly draws per roll, and the initial capacity of its
        /// result list.
        /// </summary>
        public const int GACHA_MAX_ITEMS = 4;

        /// <summary>
        /// Unix seconds before which OnUpdateFourFPS_UpdateAux will not fire another "updated"
        /// event while no event is active. It is static, so every controller shares it, and it
        /// starts at 0, so the first idle check fires at once.
        /// </summary>
        private static long nextNewChallengeCheckAt;

        /// <summary>
        /// Sets the story position where the challenge house opens, as (main chapter, sub chapter,
        /// quest index). The default is (1, 0, -1), and because IsChallengeHouseUnlocked tests
        /// quest index &gt;= -1, simply reaching chapter 1.0 unlocks it. The two config variants
        /// move the point earlier, and BigLvls is checked first, so it wins if both are on.
        /// </summary>
        public static void GetChallengeHouseUnlocksAt(out int mainChap, out int subChap, out int questIndex)
        {
            mainChap = 1;
            subChap = 0;
            questIndex = -1;
            if (ConfigUtilExt.IsRetention1_BigLvls())
            {
                mainChap = 0;
                subChap = 0;
                questIndex = 6;
            }
            else if (ConfigUtilExt.IsRetention1_ChallengeEarly())
            {
                mainChap = 0;
                subChap = 1;
                questIndex = 2;
            }
        }

        /// <summary>
        /// Compares the player's (chapter, sub chapter, quest index) against the unlock point field
        /// by field, in that order. For example, with the unlock point (0, 1, 2): a player at (0,
        /// 1, 1) is locked, (0, 1, 2) is unlocked by the last clause, and (0, 2, 0) is unlocked by
        /// the sub-chapter clause alone.
        /// </summary>
        public static bool IsChallengeHouseUnlocked(BaseGame game)
        {
            int playerStat_MainChap = game.playerStatsManager.GetPlayerStat(PlayerStat.CurrentChapter, 0);
            int playerStat_SubChap = game.playerStatsManager.GetPlayerStat(PlayerStat.CurrentSubChapter, 0);
            int playerStat_MainChapQI = game.GetQuestIndex();
            GetChallengeHouseUnlocksAt(out int unlockMainChap, out int unlockSubChap, out int unlockMainChapQI);
            bool isUnlockedByCh = playerStat_MainChap > unlockMainChap || (playerStat_MainChap == unlockMainChap && playerStat_SubChap > unlockSubChap)
                || (playerStat_MainChap == unlockMainChap && playerStat_SubChap == unlockSubChap && playerStat_MainChapQI >= unlockMainChapQI);
            return isUnlockedByCh;
        }

        /// <summary>
        /// The order matters: aux sync first, then the local house rebuild, which reads the same
        /// aux data, then the auto-claim scan. After those, with the alert config on, the current
        /// challenge id is recorded as seen while the player is looking at the challenge-house
        /// category.
        /// </summary>
        public static void OnUpdateFourFPS(ChallengeHouseAISubController subController, HouseLogicContext context, float deltaTime)
        {
            OnUpdateFourFPS_UpdateAux(subController, context, deltaTime);
            OnUpdateFourFPS_UpdateLocal(subController, context, deltaTime);
            OnUpdateFourFPS_CheckClaimable(subController, context, deltaTime);

            if (ConfigUtilExt.IsMay2025_LiveOpsAlertNew())
            {
                if (context.View.IsViewDisplayed && context.View.CurHouseCategory == HouseCategory.ChallengeHouse)
                {
                    // The null check keeps the seen id from being overwritten with null once no
                    // challenge is open, so the last seen value survives until the next challenge.
                    if (context.Game.houseManager.challengeHouseDefId != null)
                        context.Game.houseManager.newLabelSeenChallengeHouseDefId = context.Game.houseManager.challengeHouseDefId;
                }
            }
        }

        #region House Fetching and Updating
        /// <summary>
        /// Decides whether the stored challenge data needs a server refresh. The newest manager's
        /// challenge id is resolved to an event def. If none resolves, the method either fires a
        /// throttled local update or asks the server for fresh managers. If the def resolves, it
        /// marks the manager ready, or refreshes once the event has ended and nothing is left to
        /// claim.
        /// </summary>
        public static void OnUpdateFourFPS_UpdateAux(ChallengeHouseAISubController subController, HouseLogicContext context, float deltaTime)
        {
            PlayerAuxSubManager pam = MetaManager.instance.GetSubManager<PlayerAuxSubManager>();
            // Nothing can be read or requested until the aux manager has loaded its data.
            if (!pam.IsInit())
            {
                return;
            }

            // Skips this tick while any request is in flight, so refresh calls are not stacked on
            // top of a pending submit or claim.
            if (pam.HasOngoingApi())
            {
                return;
            }

            // The last array entry is treated as the current challenge; any null along the chain
            // yields a null manager and so a null def.
            ChallengeHouseManager chm = pam.GetDbPlayerAux()?.playerAuxData?.challengeHouseManagers?.LastOrDefault();
            HouseChallengeEventDef curChallengeEventDef = HouseChallengeEventDef.GetEventDef(chm?.challengeId);

            HouseChallengeEventDef activeEventDef = HouseChallengeEventDef.GetCurActive();
            if (curChallengeEventDef == null)
            {
                // With no known challenge and no active event there is nothing to fetch, so
                // listeners are only nudged, at most once every 60 seconds of server time.
                if (activeEventDef == null)
                {
                    if (nextNewChallengeCheckAt <= ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds())
                    {
                        context.Game.ModelEventAuxChallengeHouseUpdated?.Invoke(EventDataPool.instance.GetModelEventAuxChallengeHouseUpdatedData());
                        nextNewChallengeCheckAt = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() + 60;
                    }
                }
                else
                {
                    // A new event is active but the stored data doesn't describe it; this request
                    // repeats on later ticks until the returned managers include a challenge id
                    // that resolves to a def.
                    pam.ServerGeneric("challengehouse-refresh", results => ProcessServerResultGeneric(subController, context, results));
                }
                return;
            }

            if (curChallengeEventDef.IsActive())
            {
                // isReady makes the updated event fire once per manager instead of on every tick.
                if (chm != null && !chm.isReady)
                {
                    chm.isReady = true;
                    context.Game.ModelEventAuxChallengeHouseUpdated?.Invoke(EventDataPool.instance.GetModelEventAuxChallengeHouseUpdatedData());
                }
            }
            else
            {
                // The event is over: with no submitted houses past their vote end, the data is
                // refreshed from the server. Otherwise the manager is flagged ready so the claim
                // flow can proceed.
                int housesReadyToClaim = GetHousesReadyToClaim(chm);
                if (housesReadyToClaim <= 0)
                {
                    pam.ServerGeneric("challengehouse-refresh", results => ProcessServerResultGeneric(subController, context, results));
                }
                else
                {
                    if (!chm.isReady)
                    {
                        chm.isReady = true;
                        context.Game.ModelEventAuxChallengeHouseUpdated?.Invoke(EventDataPool.instance.GetModelEventAuxChallengeHouseUpdatedData());
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the game's local event house in step with the challenge that is open for entry. It
        /// updates the stored event id, clears the house when no challenge is open, and replaces it
        /// with a fresh house from the challenge's template when the challenge id changes.
        /// </summary>
        public static void OnUpdateFourFPS_UpdateLocal(ChallengeHouseAISubController subController, HouseLogicContext context, float deltaTime)
        {
            PlayerAuxSubManager pam = MetaManager.instance.GetSubManager<PlayerAuxSubManager>();
            if (!pam.IsInit())
            {
                return;
            }

            ChallengeHouseManager[] curChHouseManagers = pam.GetDbPlayerAux()?.playerAuxData?.challengeHouseManagers;
            if (curChHouseManagers == null || curChHouseManagers.Length <= 0)
            {
                return;
            }

            ChallengeHouseManager curChHouseManager = curChHouseManagers.LastOrDefault();
            HouseChallengeEventDef challengeEventDef = HouseChallengeEventDef.GetEventDef(curChHouseManager?.challengeId);
            // Null when the newest event has no challenge open for entry, which drives the clear
            // branch below.
            HouseChallengeDef challengeDefReadyForEntry = challengeEventDef?.GetHouseChallengeDefReadyForEntry();

            {
                //update the season event id
                if (challengeEventDef != null && context.Game.houseManager.challengeEventId != challengeEventDef.id)
                {
                    // On a new event id, the short tutorial guide is removed from the completed
                    // set so it can run again for the new event.
                    context.Game.houseManager.challengeEventId = challengeEventDef.id;

                    if (context.Game.guideManager.completedGuideIds.Contains("ShortChallengeHouseTutorial"))
                    {
                        context.Game.guideManager.completedGuideIds.Remove("ShortChallengeHouseTutorial");
                    }
                }
            }


            // The id check limits the reset to the first tick after entry closes; later ticks find
            // the id already null and do nothing.
            if (challengeDefReadyForEntry == null)
            {
                if (context.Game.houseManager.challengeHouseDefId != null)
                {
                    context.Game.houseManager.challengeHouseDefId = null;
                    context.Game.houseManager.ResetHouseByType(HouseCategory.ChallengeHouse);
                }
            }
            else
            {
                // Comparing ids against the stored one means the house is rebuilt only when the
                // entry challenge changes, not on every tick.
                if (challengeDefReadyForEntry.GetChallengeHouseId() != context.Game.houseManager.challengeHouseDefId)
                {
                    context.Game.houseManager.ResetHouseByType(HouseCategory.ChallengeHouse);
                    HouseTemplate hTemplate = HouseTemplate.GetById(challengeDefReadyForEntry.houseTemplateId);
                    // The new house is built from the challenge's template and stored under
                    // HouseType.Event, which is the house SubmitChallengeHouseToServer later
                    // serializes.
                    House chHouse = new House(HouseType.Event, challengeDefReadyForEntry.houseTemplateId);
                    context.Game.SetHouse(HouseType.Event, chHouse);
                    context.Game.houseManager.challengeHouseDefId = challengeDefReadyForEntry.GetChallengeHouseId();
                    // Decor usage counts belong to the old event house and are cleared so they
                    // don't count against the new one.
                    context.Game.houseManager.eventHouseDecorUsedCount?.Clear();
                    SkyDebug.Log("[ChallengeHouseAISubControllerExt].OnUpdateFourFPS_UpdateLocal Updated House Challenge To: " + context.Game.houseManager.challengeHouseDefId);
                }
            }
        }

        /// <summary>
        /// Looks for one submitted house whose claim time has passed and claims it with the server.
        /// It runs at most one claim per tick and waits for any in-flight request first.
        /// </summary>
        public static void OnUpdateFourFPS_CheckClaimable(ChallengeHouseAISubController subController, HouseLogicContext context, float deltaTime)
        {
            PlayerAuxSubManager pam = MetaManager.instance.GetSubManager<PlayerAuxSubManager>();
            if (!pam.IsInit())
            {
                return;
            }

            ChallengeHouseManager[] curChHouseManagers = pam.GetDbPlayerAux()?.playerAuxData?.challengeHouseManagers;
            if (curChHouseManagers == null)
            {
                return;
            }

            if (pam.HasOngoingApi())
            {
                return;
            }

            long nowAt = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            string houseDefIdReadyToClaim = null;
            HouseChallengeEventDef eventDefOfDefIdReadyToClaim = null;
            // Scans managers from oldest to newest. The outer check stops the scan as soon as the
            // inner loop has found a house, so the first ready house found is the one claimed.
            for (int chHIter = 0; chHIter < curChHouseManagers.Length; chHIter++)
            {
                if (!String.IsNullOrEmpty(houseDefIdReadyToClaim))
                    break;
                ChallengeHouseManager curChHouseManager = curChHouseManagers[chHIter];
                HouseChallengeEventDef challengeEventDef = HouseChallengeEventDef.GetEventDef(curChHouseManager.challengeId);
                if (challengeEventDef != null && curChHouseManager.houses != null)
                {
                    foreach (var challengeHouse in curChHouseManager.houses)
                    {
                        if (challengeHouse.Value == null)
                        {
                            continue;
                        }

                        // The house must be SUBMITTED and its key must still map to a challenge
                        // def in that event; houses with unknown keys are ignored.
                        if (challengeHouse.Value.status == ChallengeHouseStatus.SUBMITTED &&
                            challengeEventDef.GetHouseChallengeDef(challengeHouse.Key) != null)
                        {
                            //check if claim is ready (make sure we are looking at the claimable challenge house)
                            if (nowAt >= challengeHouse.Value.GetReadyToClaimAt())
                            {
                                houseDefIdReadyToClaim = challengeHouse.Key;
                                eventDefOfDefIdReadyToClaim = challengeEventDef;
                                break;
                            }
                        }
                    }
                }
            }
            if (String.IsNullOrEmpty(houseDefIdReadyToClaim))
            {
                return;
            }

            // The callback is empty because the claim's own server callback already applies the
            // results. The claim validates against context.Game.auxChallengeHouseManagers rather
            // than the aux data scanned here, and throws if it can't find the same event and house
            // there.
            ClaimChallengeHouseWithServer(subController, context, eventDefOfDefIdReadyToClaim.id, houseDefIdReadyToClaim, (result) => { });
        }

        /// <summary>
        /// Counts houses in one manager that are SUBMITTED and whose challenge def's voteEnd is at
        /// or before now; houses whose rebuilt id has no def are skipped. For example, voteEnd 500
        /// and now 600 counts a submitted house; now 400 doesn't. This test uses voteEnd, not
        /// GetReadyToClaimAt as the claim scan does.
        /// </summary>
        private static int GetHousesReadyToClaim(ChallengeHouseManager challengeHouseManager)
        {
            HouseChallengeEventDef eventDef = HouseChallengeEventDef.GetEventDef(challengeHouseManager.challengeId);
            if (eventDef == null)
            {
                return 0;
            }

            if (challengeHouseManager == null)
            {
                return 0;
            }

            long nowAt = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            int housesReadyToClaim = 0;
            foreach (var dpair in challengeHouseManager.houses)
            {
                House houseIter = dpair.Value;
                // The lookup key is rebuilt from the house's template id and tag index, the same
                // pair the challenge defs are keyed by.
                string challengeHId = HouseChallengeDef.GetChallengeHouseId(houseIter.houseTemplateId, (houseIter as ChallengeHouse).tagIndex);

                HouseChallengeDef cHouseDef = eventDef.GetHouseChallengeDef(challengeHId);
                if (cHouseDef == null)
                {
                    continue;
                }
                if (cHouseDef.voteEnd <= nowAt && (houseIter as ChallengeHouse).status == ChallengeHouseStatus.SUBMITTED)
                {
                    housesReadyToClaim += 1;
                }
            }
            return housesReadyToClaim;
        }

        /// <summary>
        /// Applies a server reply. A challengeHouseManagers value replaces the game's manager array
        /// wholesale and notifies listeners. A mailboxManager value is copied into the existing
        /// mailbox object. Missing or null keys leave that state as it was.
        /// </summary>
        private static void ProcessServerResultGeneric(ChallengeHouseAISubController subController, HouseLogicContext context, IDictionary<string, object> results)
        {
            if (results.ContainsKey("challengeHouseManagers") && results["challengeHouseManagers"] != null)
            {
                context.Game.auxChallengeHouseManagers = FullSerializerUtil.Deserialize<ChallengeHouseManager[]>(results["challengeHouseManagers"].ToString());
                context.Game.ModelEventAuxChallengeHouseUpdated?.Invoke(EventDataPool.instance.GetModelEventAuxChallengeHouseUpdatedData());
            }
            if (results.ContainsKey("mailboxManager") && results["mailboxManager"] != null)
            {
                MailboxManager mManager = FullSerializerUtil.Deserialize<MailboxManager>(results["mailboxManager"].ToString());
                context.Game.mailboxManager.CopyFrom(mManager);
            }
        }
        #endregion

        #region Submit House
        /// <summary>
        /// Sends the current event house to the server. It throws a UnityException unless the id
        /// matches the house built locally, a def exists in the newest manager's event, the time is
        /// inside the submit window, and any existing house for this id is still NEW. After passing
        /// those checks it queues a save, sends the serialized house and its encoded image, and
        /// starts the ceremony view.
        /// </summary>
        public static void SubmitChallengeHouseToServer(ChallengeHouseAISubController subController, HouseLogicContext context, 
            string challengeHouseDefId, string houseTexEncoded, Action doneCallback)
        {
            House houseToSubmit = context.Game.houseManager.GetHouse(HouseType.Event);
            if (context.Game.houseManager.challengeHouseDefId != challengeHouseDefId)
            {
                SkyDebug.Log("[ChallengeHouseAISubControllerExt].SubmitChallengeHouseToServer: " + 
                    challengeHouseDefId + " does not match: " + context.Game.houseManager.challengeHouseDefId);
                throw new UnityException("[ChallengeHouseAISubControllerExt].SubmitChallengeHouseToServer: Ids Mismatch");
            }
            ChallengeHouseManager curChallengeManager = context.Game.auxChallengeHouseManagers.LastOrDefault();
            HouseChallengeEventDef eventDef = HouseChallengeEventDef.GetEventDef(curChallengeManager.challengeId);
            HouseChallengeDef challengeDef = eventDef?.GetHouseChallengeDef(challengeHouseDefId);
            if (challengeDef == null)
            {
                SkyDebug.Log("[ChallengeHouseAISubControllerExt].SubmitChallengeHouseToServer: " +
                    "Failed to find  "+ challengeHouseDefId + " in " + curChallengeManager.challengeId);
                throw new UnityException("[ChallengeHouseAISubControllerExt].SubmitChallengeHouseToServer: Failed to find challenge def");
            }

            long nowAt = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
            // The window is inclusive: with submitStart 100 and submitEnd 200, times 100 and 200
            // pass, while 99 and 201 throw.
            if (challengeDef.submitStart > nowAt || nowAt > challengeDef.submitEnd)
            {
                throw new UnityException("[ChallengeHouseAISubControllerExt].SubmitChallengeHouseToServer: Event cannot be submitted at this time");
            }
            ChallengeHouse curChallengeHouse = curChallengeManager.GetChallengeHouse(challengeHouseDefId);
            // A missing house is allowed, which covers the first submission for this challenge.
            if (curChallengeHouse != null)
            {
                if (curChallengeHouse.status != ChallengeHouseStatus.NEW)
                {
                    throw new UnityException("[ChallengeHouseAISubControllerExt].SubmitChallengeHouseToServer: " +
                        "House cannot be submitted in when challenge house status is: " + curChallengeHouse.status.ToString());
                }
            }

            // save current state
            PlayerDataSubManager pdm = MetaManager.instance.GetSubManager<PlayerDataSubManager>();
            // Only requests a save on the next update; it does not wait for the save before the
            // submit request goes out.
            pdm.SaveOnNextUpdate();

            // submit
            // serialize house
            PlayerAuxSubManager pam = MetaManager.instance.GetSubManager<PlayerAuxSubManager>();
            string houseSerialized = FullSerializerUtil.Serialize(houseToSubmit);
            // The server callback runs later, so this flag is captured by both lambdas; the
            // ceremony polls it through the Func passed below.
            bool isSubmitDone = false;
            pam.ServerGeneric("challengehouse-submit", results =>
            {
                ProcessServerResultGeneric(subController, context, results);
                isSubmitDone = true;
                // doneCallback runs after the results are applied, so callers see the updated
                // managers and mailbox.
                doneCallback();

                SkyAnalyticsSubManager.LogCustomEvent("ChallengeHouseSubmited",
                    new KeyValuePair<string, object>("eventId", eventDef.id),
                    new KeyValuePair<string, object>("houseDefId", challengeHouseDefId));
            },
            true, 6.0f,
            new KeyValuePair<string, object>("house", houseSerialized),
            new KeyValuePair<string, object>("challengeHouseDefId", challengeHouseDefId),
            new KeyValuePair<string, object>("houseImage", houseTexEncoded));

            // The ceremony starts as soon as the request is sent, so its waiting panel covers the
            // time the request is in flight.
            OpenSubmitCeremony(subController, context, eventDef, challengeDef, houseToSubmit, () => isSubmitDone);
        }

        /// <summary>
        /// Claims the result of a submitted house. It checks, in order, that the manager array
        /// exists, a manager for the event id exists, the event def exists, the challenge def
        /// exists, the house exists and its status is SUBMITTED. Each failed check logs a warning
        /// and throws a UnityException before any request is sent.
        /// </summary>
        public static void ClaimChallengeHouseWithServer(ChallengeHouseAISubController subController, HouseLogicContext context,
            string challengeHouseEventId, string challengeHouseDefId, Action<bool> doneCallback)
        {
            ChallengeHouseManager[] chHouseManagers = context.Game.auxChallengeHouseManagers;
            if (chHouseManagers == null)
            {
                throw new UnityException("[ChallengeHouseAISubControllerExt].ClaimChallengeHouseWithServer auxChallengeHouseManager is null!");
            }

            // Picks the first manager whose challengeId equals the event id, so a caller can claim
            // from an older event, not only the newest one.
            ChallengeHouseManager chHouseManager = chHouseManagers.FirstOrDefault(curManager => curManager.challengeId == challengeHouseEventId);
            if (chHouseManager == null)
            {
                SkyDebug.LogWarning("[ChallengeHouseAISubControllerExt].ClaimChallengeHouseWithServer No valid challengeHouseManager found for: " + challengeHouseEventId);
                throw new UnityException("[ChallengeHouseAISubControllerExt].ClaimChallengeHouseWithServer Expected ChallengeHouseEventId to match");
            }

            HouseChallengeEventDef eventDef = HouseChallengeEventDef.GetEventDef(challengeHouseEventId);
            if (eventDef == null)
            {
                SkyDebug.LogWarning("[ChallengeHouseAISubControllerExt].ClaimChallengeHouseWithServer Failed to find event def: " + challengeHouseEventId);
                throw new UnityException("[ChallengeHouseAISubControllerExt].ClaimChallengeHouseWithServer Failed to find event def");
            }

            if (eventDef.GetHouseChallengeDef(challengeHouseDefId) == null)
            {
                SkyDebug.LogWarning("[ChallengeHouseAISubControllerExt].ClaimChallengeHouseWithServer Failed to find challenge house def def: " + challengeHouseDefId);
                throw new UnityException("[ChallengeHouseAISubControllerExt].ClaimChallengeHouseWithServer Failed to find challenge house def");
            }

            ChallengeHouse curChallengeHouse = chHouseManager.GetChallengeHouse(challengeHouseDefId);
            if (curChallengeHouse == null)
            {
                SkyDebug.LogWarning("[ChallengeHouseAISubControllerExt].ClaimChallengeHouseWithServer Challenge House is not found: " + challengeHouseDefId);
                throw new UnityException("[ChallengeHouseAISubControllerExt].ClaimChallengeHouseWithServer Challenge House is not found");
            }

            if (curChallengeHouse.status != ChallengeHouseStatus.SUBMITTED)
            {
                SkyDebug.LogWarning("[ChallengeHouseAISubControllerExt].ClaimChallengeHouseWithServer challengeHouseDefId: " +
                    challengeHouseDefId + " not in submit status: " + curChallengeHouse.status.ToString());
                throw new UnityException("[ChallengeHouseAISubControllerExt].ClaimChallengeHouseWithServer Must be in submit mode");
            }

            PlayerAuxSubManager pam = MetaManager.instance.GetSubManager<PlayerAuxSubManager>();
            // doneCallback only ever receives true, and only after the server answers.
            pam.ServerGeneric("challengehouse-claim", results =>
            {
                ProcessServerResultGeneric(subController, context, results);
                doneCallback(true);
            },
            true,
            new KeyValuePair<string, object>("houseChallengeEventId", challengeHouseEventId),
            new KeyValuePair<string, object>("houseChallengeDefId", challengeHouseDefId));
        }

        /// <summary>
        /// Starts a vote and hands the parsed HouseVoteInfo to the callback. Unlike the other
        /// calls, it doesn't apply the results to game state. A missing key or a parse failure,
        /// which is logged along with the raw data, both give null, and the callback is still
        /// called.
        /// </summary>
        public static void ServerInitiateVoting(ChallengeHouseAISubController subController, HouseLogicContext context,
            string challengeHouseDefId, Action<HouseVoteInfo> doneCallback)
        {
            PlayerAuxSubManager pam = MetaManager.instance.GetSubManager<PlayerAuxSubManager>();
            pam.ServerGeneric("challengehouse-vote-start", results =>
            {
                HouseVoteInfo houseVoteInfo = null;
                if (results.ContainsKey("houseVoteInfo") && results["houseVoteInfo"] != null)
                {
                    try
                    {
                        houseVoteInfo = FullSerializerUtil.Deserialize<HouseVoteInfo>(results["houseVoteInfo"].ToString());
                    }
                    catch (Exception e)
                    {
                        SkyDebug.Log("[ChallengeHouseControllerExt].ServerInitiateVoting Check this data:");
                        SkyDebug.Log(results["houseVoteInfo"]);
                        SkyDebug.LogError("[ChallengeHouseControllerExt].ServerInitiateVoting Error parsing houseVoteInfo: " + e.Message);
                    }
                }
                doneCallback(houseVoteInfo);
            },
            false,
            new KeyValuePair<string, object>("challengeHouseDefId", challengeHouseDefId));
        }

        private static void OpenSubmitCeremony(ChallengeHouseAISubController subController, HouseLogicContext context, 
            HouseChallengeEventDef eventDef, HouseChallengeDef challengeDef, House house, Func<bool> isSubmitDoneFunc)
        {
            // The coroutine runs on the house view, so it follows that view's lifetime.
            context.View.StartCoroutine(HandleOpenSubmitCeremony(subController, context, eventDef, challengeDef, house, isSubmitDoneFunc));
        }
        /// <summary>
        /// Opens the submit ceremony overlay. It shows the waiting panel until the submit has
        /// finished and at least one second has passed, then the success panel for one second, then
        /// the reward panel.
        /// </summary>
        private static IEnumerator HandleOpenSubmitCeremony(ChallengeHouseAISubController subController, HouseLogicContext context, 
            HouseChallengeEventDef eventDef, HouseChallengeDef challengeDef, House house, Func<bool> isSubmitDoneFunc
            )
        {
            LootChest rewardSubmit = challengeDef.rewardSubmit;
            string plateKey = I2.Loc.ScriptLocalization.Challenge.DialogSubmit;

            SkyAssetPrefab uiChallengeSubmitCeremonyPrefab = new SkyAssetPrefab(AssetLoadType.PREFAB, "event/challenge/prefabs", "UIChallengeSubmitCeremony");
            var overlaySubView = MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>();
            UIChallengeSubmitCeremony submitCeremony =
                overlaySubView.Create<UIChallengeSubmitCeremony>(uiChallengeSubmitCeremonyPrefab);
            
            submitCeremony.Initialize(context.Game, context.View, eventDef, challengeDef, house, plateKey, rewardSubmit);

            overlaySubView.Open(submitCeremony);

            // Waits one frame after opening before switching panels.
            yield return null;

            submitCeremony.waitingPanel.SetActive(true);
            submitCeremony.successPanel.SetActive(false);
            submitCeremony.rewardPanel.SetActive(false);

            float startWaitTime = Time.time;
            float minWaitSec = 1.0f;
            bool isSubmitDone = isSubmitDoneFunc();
            // Both conditions must hold before leaving: if the server answers at 0.3 s the panel
            // changes at about 1.0 s, and if it answers at 2.5 s the panel changes then.
            while (!isSubmitDone || Time.time - startWaitTime < minWaitSec)
            {
                yield return null;
                isSubmitDone = isSubmitDoneFunc();
            }

            float successDur = 1.0f;

            submitCeremony.waitingPanel.SetActive(false);
            submitCeremony.successPanel.SetActive(true);
            yield return new WaitForSeconds(successDur);

            submitCeremony.successPanel.SetActive(false);
            // Only the reward panel is shown here; the submit reward is granted by
            // ClaimChallengeHouseSubmitRewardOnly.
            submitCeremony.rewardPanel.SetActive(true);
        }

        /// <summary>
        /// Grants a challenge's submit reward and plays the chest opening; an unknown event or
        /// challenge id ends the coroutine without granting anything.
        /// </summary>
        public static IEnumerator ClaimChallengeHouseSubmitRewardOnly(GardenLogicContext gContext, HouseLogicContext hContext, string eventId, string challengeHouseId)
        {
            HouseChallengeEventDef eventDef = HouseChallengeEventDef.GetEventDef(eventId);
            if (eventDef == null)
            {
                yield break;
            }
            HouseChallengeDef challengeDef = eventDef.GetHouseChallengeDef(challengeHouseId);
            if (challengeDef == null)
            {
                yield break;
            }

            LootChest reward = challengeDef.rewardSubmit;
            List<LootResult> chestOpeningResults = new List<LootResult>();
            // A lootbox reward is split into single boxes, each opened through the lootbox
            // controller and paired with its contents, so a dropCount of 3 yields three results.
            // Any other reward is granted directly through GrantLoot with the submit source.
            if (reward.specType == SpecType.Lootbox)
            {
                LootboxGardenAISubController lootboxGardenAISubController = gContext.Ai.GetAISubController<LootboxGardenAISubController>();
                int totalLootboxCount = IdleNumUtil.RoundToInt(reward.dropCount);
                for (int i = 0; i < totalLootboxCount; i++)
                {
                    LootChest[] rewardsInLootbox = lootboxGardenAISubController.OpenLootboxOnly(reward.dropType);
                    LootChest indLootBoxLootChest = LootChest.ChestLootbox(reward.dropType, 1);

                    chestOpeningResults.Add(new LootResult(indLootBoxLootChest, rewardsInLootbox));
                }
            }
            else
            {
                gContext.Game.GrantLoot(reward, AnalyticsSource.EVENT_HOUSE_SUBMIT);
                chestOpeningResults.Add(new LootResult(reward, null));
            }
            yield return UIChestOpeningViewExt.PlayChestOpening(hContext.Game, hContext.View, chestOpeningResults);
        }

        /// <summary>
        /// Returns the unix time at which a submitted house can be claimed, or -1 for any other
        /// status. The delay depends on the client environment: 120 s for "local", 900 s for
        /// "staging", and 14400 s for every other value. For example, submittedAt 1000 on a
        /// non-local, non-staging env gives 15400.
        /// </summary>
        public static long GetChallengeHouseClaimAt(ChallengeHouse challengeHouse)
        {
            if (challengeHouse.status != ChallengeHouseStatus.SUBMITTED)
            {
                return -1;
            }
            if (ClientConfig.config.env == "local")
            {
                return challengeHouse.submittedAt + 120L;
            }
            else if (ClientConfig.config.env == "staging")
            {
                return challengeHouse.submittedAt + 900L;
            }
            else
            {
                //live server
                return challengeHouse.submittedAt + 14400L;
            }
        }

        /// <summary>
        /// Grants the rating rewards for a challenge result, logs the claim, shows the result view
        /// until it closes, then plays the chest opening. An unknown event or challenge id ends the
        /// coroutine early, with no grant, no log and no view.
        /// </summary>
        public static IEnumerator ClaimChallengeRewardsOnly(GardenLogicContext gContext, HouseLogicContext hContext, ChallengeHouseResult result)
        {
            HouseChallengeEventDef eventDef = HouseChallengeEventDef.GetEventDef(result.eventId);
            if (eventDef == null)
            {
                yield break;
            }
            HouseChallengeDef challengeDef = eventDef.GetHouseChallengeDef(result.challengeHouseId);
            if (challengeDef == null)
            {
                yield break;
            }

            List<LootChest> rewards = new List<LootChest>();
            // The thresholds add up: a rating of 5 gets both the four-star and five-star lists, 4
            // gets only the four-star list, and anything below 4 gets none but still shows the
            // result view and an empty opening.
            if (result.normalizedRating >= 4)
            {
                rewards.AddRange(challengeDef.rewardFourStar);
            }
            if (result.normalizedRating >= 5)
            {
                rewards.AddRange(challengeDef.rewardFiveStar);
            }

            List<LootResult> lootResults = new List<LootResult>();
            if (rewards.Count > 0)
            {
                foreach (LootChest curReward in rewards)
                {
                    // Lootbox rewards are split into single opened boxes as in the submit reward;
                    // other rewards are granted at once with the result source.
                    if (curReward.specType == SpecType.Lootbox)
                    {
                        LootboxGardenAISubController lootboxGardenAISubController = gContext.Ai.GetAISubController<LootboxGardenAISubController>();
                        int totalLootboxCount = IdleNumUtil.RoundToInt(curReward.dropCount);
                        for (int i = 0; i < totalLootboxCount; i++)
                        {
                            LootChest[] rewardsInLootbox = lootboxGardenAISubController.OpenLootboxOnly(curReward.dropType);
                            LootChest indLootBoxLootChest = LootChest.ChestLootbox(curReward.dropType, 1);

                            lootResults.Add(new LootResult(indLootBoxLootChest, rewardsInLootbox));
                        }
                    }
                    else
                    {
                        gContext.Game.GrantLoot(curReward, AnalyticsSource.EVENT_HOUSE_RESULT);
                        lootResults.Add(new LootResult(curReward, null));
                    }

                }
            }

            SkyAnalyticsSubManager.LogCustomEvent("ChallengeHouseRewardClaimed",
                new KeyValuePair<string, object>("eventId", eventDef.id),
                new KeyValuePair<string, object>("houseDefId", result.challengeHouseId),
                new KeyValuePair<string, object>("rating", result.normalizedRating));

            SkyAssetPrefab uiChallengeResultViewPrefab = new SkyAssetPrefab(AssetLoadType.PREFAB, 
                "event/challenge/prefabs", "UIChallengeResultView");

            var overlaySubView = MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>();
            UIChallengeResultView resultView = overlaySubView.Create<UIChallengeResultView>(uiChallengeResultViewPrefab);

            resultView.Initialize(hContext.Game, hContext.View, result);

            overlaySubView.Open(resultView);

            // The chest opening waits until the result view is no longer open.
            while (resultView?.IsOpen ?? false)
            {
                yield return null;
            }

            yield return UIChestOpeningViewExt.PlayChestOpening(hContext.Game, hContext.View, lootResults);
        }
        #endregion

        #region Voting
        /// <summary>
        /// Opens the vote view at once, then asks the server to start a vote. It hits the same
        /// endpoint as ServerInitiateVoting, but applies the results and hands the callback the
        /// vote options from the aux data, which may be null.
        /// </summary>
        public static void RequestVoteStartWithServer(ChallengeHouseAISubController subController, HouseLogicContext context, Action<ChallengeHouseVoteOption[]> doneCallback)
        {
            SkyAssetPrefab uiChallengeVotePrefab = new SkyAssetPrefab(AssetLoadType.PREFAB, "event/challenge/prefabs", 
                "UIChallengeVoteView");

            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            UIChallengeVoteView voteView = overlaySubView.Create<UIChallengeVoteView>(uiChallengeVotePrefab);

            voteView.Initialize(context.Game, context.View);

            overlaySubView.Open(voteView);

            PlayerAuxSubManager pam = MetaManager.instance.GetSubManager<PlayerAuxSubManager>();
            pam.ServerGeneric("challengehouse-vote-start", results => {
                ProcessServerResultGeneric(subController, context, results);
                doneCallback(pam.GetDbPlayerAux()?.playerAuxData?.options);
            });
        }
        /// <summary>
        /// Submits the player's vote as a list of pids for one challenge. It applies the returned
        /// state, then calls back with true and logs completion.
        /// </summary>
        public static void VoteToServer(ChallengeHouseAISubController subController, HouseLogicContext context, string eventId, string challengeHouseDefId, string[] pids, Action<bool> doneCallback)
        {
            PlayerAuxSubManager pam = MetaManager.instance.GetSubManager<PlayerAuxSubManager>();
            pam.ServerGeneric("challengehouse-vote-submit", results =>
            {
                ProcessServerResultGeneric(subController, context, results);
                doneCallback(true);

                SkyAnalyticsSubManager.LogCustomEvent("ChallengeHouseVoteCompleted");
            },
            true,
            new KeyValuePair<string, object>("eventId", eventId),
            new KeyValuePair<string, object>("challengeHouseDefId", challengeHouseDefId),
            new KeyValuePair<string, object>("pids", pids));
        }
        /// <summary>
        /// The base vote reward is 3 gems; ClaimChallengeVoted may double it.
        /// </summary>
        public static LootChest GetVoteBaseRewards()
        {
            return LootChest.ChestGems(3);
        }
        /// <summary>
        /// Offers the vote reward in a dialog with a collect button and a watch-ad button that
        /// multiplies the reward. It waits for a choice, optionally doubles the reward, plays the
        /// chest opening, flies the loot up, grants it, and raises the vote-submitted event.
        /// </summary>
        public static IEnumerator ClaimChallengeVoted(GardenLogicContext gContext, HouseLogicContext hContext, string eventId, string challengeHouseDefId)
        {
            SkyAssetPrefab uiChallengeVoteRewardClaimDialogPrefab = new SkyAssetPrefab(AssetLoadType.PREFAB, "event/challenge/prefabs", 
                "UIChallengeVoteRewardClaimDialog");

            float rewardMult = 2.0f;
            bool isWatchAdSuccess = false;
            int dialogState = 0; // 0 = Neutral, 1 = Clicked Watch Ad Mult, -1 = Clicked Collect
            var infoDialog = ViewUIUtil.OpenCostConfirmDialog(hContext.Game, hContext.View, uiChallengeVoteRewardClaimDialogPrefab,
                new ViewUIUtil.CostConfirmData() { 
                    desc = ScriptLocalization.Challenge.VoteThanks, 
                    costText = ScriptLocalization.Word.Collect,
                    altCost = LootChest.ChestWatchAd(1),
                    altCostText = new StringParamLoc(ScriptLocalization.Common.MultiplyRewards, rewardMult.ToString("0.0")),
                    costAcceptCallback = () => { dialogState = -1; },
                    altCostAcceptCallback = () => { 
                        // dialogState changes only when the ad flow reports back, so the wait
                        // below also covers the time the ad is playing; only a DISPLAYED result
                        // counts as success.
                        hContext.Ai.WatchAd("ChallengeHouse_Voted", (result) => { 
                            isWatchAdSuccess = result == AdViewState.DISPLAYED;
                            dialogState = 1;
                        }); 
                    },
                    rejectCallback = () => { dialogState = -1; },
                    isRejectOnClose = true
                });
            LootChest finalReward = new LootChest(GetVoteBaseRewards());

            // The dialog shows the reward before any multiplier is applied.
            infoDialog.GetComponent<UIChestInfo>().Initialize(hContext.Game, hContext.View, finalReward);

            while(dialogState == 0)
            {
                yield return null;
            }

            // Both the ad choice and a displayed ad are needed: 3 gems become 6. A failed ad sets
            // dialogState to 1 but leaves the base 3.
            if (dialogState > 0 && isWatchAdSuccess)
            {
                finalReward.dropCount = finalReward.dropCount * rewardMult;
            }
            // Waits first for the animation to finish, then for the view to close, before
            // granting.
            UIChestOpeningView chestOpeningView = UIChestOpeningViewExt.PlayChestOpening(hContext.Game, hContext.View, new LootChest[] { finalReward }, null, null, false, true);
            while (chestOpeningView.IsPlaying)
            {
                yield return null;
            }
            while (chestOpeningView?.IsOpen ?? false)
            {
                yield return null;
            }

            LootGainSubView lootGainSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
            // The fly-up starts at the screen centre and only for spec types the loot-gain view
            // supports; the grant below happens either way.
            if (lootGainSubView.IsSupportFlyUp(finalReward.specType))
            {
                Vector2 screenPos = new Vector2(Screen.width / 2, Screen.height / 2);
                lootGainSubView.FlyUpLoot(gContext.Game, gContext.View, finalReward, 
                    screenPos, null, null, false);
            }
            gContext.Game.GrantLoot(finalReward, AnalyticsSource.EVENT_HOUSE_VOTED);

            // Raised after the grant with the event and challenge ids, so listeners see the reward
            // already applied.
            hContext.Game.ModelEventAuxChallengeVoteSubmitted?.Invoke(EventDataPool.instance.GetModelEventAuxChallengeVoteSubmittedData(eventId, challengeHouseDefId));
        }
        #endregion

        #region Gacha
        /// <summary>
        /// Keeps the gacha store record tied to the active event and its entry challenge. When
        /// either stored id differs from the current one, it clears the ids, the reroll and
        /// purchase counters, and the rolled items. It then stores the new ids only if both an
        /// event and an entry challenge exist. When an event is active but has no entry challenge,
        /// the stored ids stay null, so each later call finds a mismatch and clears the record
        /// again.
        /// </summary>
        private static void RefreshChallengeHGachaStore(BaseGame game)
        {
            HouseChallengeEventDef curActiveEvent = HouseChallengeEventDef.GetCurActive();
            string chEventId = curActiveEvent?.id;
            HouseChallengeDef chDefReadyForEntry = curActiveEvent?.GetHouseChallengeDefReadyForEntry();
            string chDefId = chDefReadyForEntry?.GetChallengeHouseId();
            if (game.storeManager.challengeHStoreData.challengeHouseEventId != chEventId || game.storeManager.challengeHStoreData.challengeHouseDefId != chDefId)
            {
                game.storeManager.challengeHStoreData.challengeHouseEventId = null;
                game.storeManager.challengeHStoreData.challengeHouseDefId = null;
                game.storeManager.challengeHStoreData.reRollTimes = 0;
                game.storeManager.challengeHStoreData.boughtTimes = 0;

                if (curActiveEvent != null && chDefReadyForEntry != null)
                {
                    game.storeManager.challengeHStoreData.challengeHouseEventId = chEventId;
                    game.storeManager.challengeHStoreData.challengeHouseDefId = chDefId;
                }

                game.SetChallengeGachaItems(null);
            }
        }

        /// <summary>
        /// Refreshes first so items rolled for a previous challenge are never returned; the result
        /// is null until RollGacha runs.
        /// </summary>
        public static LootChest[] GetChallengeGachaRolledResult(BaseGame game)
        {
            RefreshChallengeHGachaStore(game);
            return game.storeManager.challengeHStoreData.gachaItems;
        }

        /// <summary>
        /// Refreshes first so a purchase count from a previous challenge reads as 0.
        /// </summary>
        public static int GetChallengeGachaPurchaseCount(BaseGame game)
        {
            RefreshChallengeHGachaStore(game);
            return game.storeManager.challengeHStoreData.boughtTimes;
        }

        /// <summary>
        /// Returns the current gacha items, rolling them only when none are stored, so repeated
        /// calls show the same set until a purchase or reroll clears or replaces it. It throws when
        /// there is no active event or entry challenge, or when boughtTimes has reached the
        /// purchase limit.
        /// </summary>
        public static LootChest[] RollGacha(ChallengeHouseAISubController subController, HouseLogicContext context)
        {
            BaseGame game = context.game;
            RefreshChallengeHGachaStore(context.Game);
            HouseChallengeEventDef chEventDef = HouseChallengeEventDef.GetCurActive();
            if (chEventDef == null)
            {
                throw new UnityException("[ChallengeHouseAISubControllerExt].RollGacha No Active Event");
            }

            HouseChallengeDef chDefReadyForEntry = chEventDef.GetHouseChallengeDefReadyForEntry();
            if (chDefReadyForEntry == null)
            {
                throw new UnityException("[ChallengeHouseAISubControllerExt].RollGacha No Active Challenge Def");
            }

            if (game.storeManager.challengeHStoreData.boughtTimes >= GACHA_MAX_DAILY_PURCHASE)
            {
                throw new UnityException("[ChallengeHouseAISubControllerExt].RollGacha Max Times Purchased");
            }

            if (game.storeManager.challengeHStoreData.gachaItems == null)
            {
                LootChest[] chGachaItems = RollGachaOnly(chDefReadyForEntry, game);
                game.SetChallengeGachaItems(chGachaItems);
            }

            return game.storeManager.challengeHStoreData.gachaItems;
        }

        /// <summary>
        /// Draws GACHA_MAX_ITEMS decor items that carry the challenge's tag. The pool is the
        /// catalog template plus every template whose releaseDate is positive and at least 15552000
        /// seconds before now. Each draw first picks the unowned or owned list, using a weight that
        /// rises as the owned share falls, then takes a random entry from that list.
        /// </summary>
        private static LootChest[] RollGachaOnly(HouseChallengeDef hChallengeDef, BaseGame game)
        {
            HouseDecorTags tag = (HouseTemplate.GetById(hChallengeDef.houseTemplateId) as ChallengeHTemplate).possibleTags[hChallengeDef.tagIndex];
            List<HouseTemplate> hTemplates = HouseTemplate.GetAll();
            long nowAt = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            List<HouseTemplate> allPurchasableHTemplates = new List<HouseTemplate>() { HouseTemplate.GetById("CatalogHouseTemplate") };
            foreach (HouseTemplate hTemplate in hTemplates)
            {
                if (hTemplate.releaseDate <= 0)
                {
                    continue;
                }
                if (nowAt - hTemplate.releaseDate >= 15552000L)
                {
                    allPurchasableHTemplates.Add(hTemplate);
                }
            }

            // Prioritize the missing ones
            List<string> ownedPossibleHouseDecorIdsDup = new List<string>();
            List<string> unownedPossibleHouseDecorIdsDup = new List<string>();

            foreach (HouseTemplate allowedHTemplate in allPurchasableHTemplates)
            {
                // An id is added once per template that lists it, so the lists can hold the same
                // id more than once and that id is more likely to be drawn.
                foreach (StringIntPair decorCount in allowedHTemplate.decorCount)
                {
                    string hDecorId = decorCount.key;
                    HouseDecorTemplate hdecorT = HouseDecorTemplate.GetById(hDecorId);
                    if (hdecorT.decorTag != tag)
                        continue; //wrong tag
                    int count = game.houseManager.GetHouseDecorOwnedCount(hDecorId);

                    if (count > 0)
                    {
                        ownedPossibleHouseDecorIdsDup.Add(hDecorId);
                    }
                    else
                    {
                        unownedPossibleHouseDecorIdsDup.Add(hDecorId);
                    }

                }
            }

            int totalPossibilities = ownedPossibleHouseDecorIdsDup.Count + unownedPossibleHouseDecorIdsDup.Count;
            // The share of owned entries: 3 owned and 7 unowned give 0.3.
            float dupPerc = ((float)ownedPossibleHouseDecorIdsDup.Count / (float)totalPossibilities);

            float ownedWeightMax = 10f;
            float ownedWeightMin = 0.5f;
            // 0%, 10 times
            // 10%, 6 times
            // 50%, 2 times
            // 70%, 0.5 times
            float ownedWeight = MathUtil.GetInterpolationValue(new Vector2[] {
                new Vector2(ownedWeightMax, 0f),
                new Vector2(6f,             0.1f),
                new Vector2(2f,             0.5f),
                new Vector2(ownedWeightMin, 0.7f)
            }, dupPerc);
            ownedWeight = Mathf.Clamp(ownedWeight, ownedWeightMin, ownedWeightMax);

            List<LootChest> newItems = new List<LootChest>(GACHA_MAX_ITEMS);
            for (int i = 0; i < GACHA_MAX_ITEMS; i++)
            {
                List<string> curListToRoll;
                // When one list is empty the other is used without rolling.
                if (ownedPossibleHouseDecorIdsDup.Count <= 0)
                {
                    curListToRoll = unownedPossibleHouseDecorIdsDup;
                }
                else if (unownedPossibleHouseDecorIdsDup.Count <= 0)
                {
                    curListToRoll = ownedPossibleHouseDecorIdsDup;
                }
                else
                {
                    // A roll in [0, weight + 1] at or below the weight picks the unowned list,
                    // giving odds of about weight/(weight + 1). A weight of 10 gives about 10/11
                    // unowned, 2 gives about 2/3, and 0.5 gives about 1/3.
                    float maxRangeNum = ownedWeight + 1f;
                    float roll = UnityEngine.Random.Range(0f, maxRangeNum);
                    if (roll <= ownedWeight)
                    {
                        curListToRoll = unownedPossibleHouseDecorIdsDup;
                    }
                    else
                    {
                        curListToRoll = ownedPossibleHouseDecorIdsDup;
                    }
                }

                int rngPick = UnityEngine.Random.Range(0, curListToRoll.Count);
                newItems.Add(LootChest.ChestHouseDecor(curListToRoll[rngPick], 1));
                // Removing the drawn entry stops the same entry from being drawn twice in one
                // roll; an id that is listed more than once can still come up again.
                curListToRoll.RemoveAt(rngPick);
            }

            return newItems.ToArray();
        }

        /// <summary>
        /// Returns one lootbox matching the gacha tag, or null when there is no active event or
        /// entry challenge.
        /// </summary>
        public static LootChest GetGachaLootbox()
        {
            HouseDecorTags tag = GetGachaTag();
            if (tag == HouseDecorTags.None)
            {
                return null;
            }
            return LootChest.ChestLootbox(LootboxTemplate.GetLootboxTemplateByHouseTag(tag).templateId, 1);
        }
        /// <summary>
        /// Uses the same tag lookup as RollGachaOnly: the entry challenge template's possibleTags
        /// at the challenge's tagIndex, or None when there is no active event or entry challenge.
        /// </summary>
        public static HouseDecorTags GetGachaTag()
        {
            HouseChallengeEventDef chEventDef = HouseChallengeEventDef.GetCurActive();
            if (chEventDef == null)
            {
                return HouseDecorTags.None;
            }

            HouseChallengeDef chDefReadyForEntry = chEventDef.GetHouseChallengeDefReadyForEntry();
            if (chDefReadyForEntry == null)
            {
                return HouseDecorTags.None;
            }
            return (HouseTemplate.GetById(chDefReadyForEntry.houseTemplateId) as ChallengeHTemplate).possibleTags[chDefReadyForEntry.tagIndex];
        }

        /// <summary>
        /// Flat cost of 230 gems, both checked and consumed by PurchaseGacha.
        /// </summary>
        public static LootChest GetGachaPurchaseCost()
        {
            return LootChest.ChestGems(230);
        }

        /// <summary>
        /// Buys the rolled set. It requires stored items and enough gems, consumes the cost, and
        /// grants each item. It then raises boughtTimes and clears the items, so the next RollGacha
        /// draws a new set, and opens the gacha opening view with the items granted. The purchase
        /// limit itself is enforced in RollGacha, not here.
        /// </summary>
        public static LootChest[] PurchaseGacha(HouseLogicContext context)
        {
            RefreshChallengeHGachaStore(context.Game);
            if (context.Game.storeManager.challengeHStoreData.gachaItems == null)
            {
                throw new UnityException("[ChallengeHouseAISubControllerExt].PurchaseGacha Expected Gacha Items to be defined!");
            }
            if (!context.game.IsHaveEnough(GetGachaPurchaseCost()))
            {
                throw new UnityException("[ChallengeHouseAISubControllerExt].PurchaseGacha insufficient cost");
            }

            context.Game.ConsumeCost(GetGachaPurchaseCost(), AnalyticsSource.EVENT_HOUSE_GACHA);
            LootChest[] finalGachaItems = context.Game.storeManager.challengeHStoreData.gachaItems;

            foreach (LootChest pItems in finalGachaItems)
            {
                context.Game.GrantLoot(pItems, AnalyticsSource.EVENT_HOUSE_GACHA);
            }

            context.Game.storeManager.challengeHStoreData.boughtTimes++;
            context.Game.SetChallengeGachaItems(null);

            // Show Opening
            SkyAssetPrefab gachaOpenViewPrefab = new SkyAssetPrefab(AssetLoadType.PREFAB, "event/challenge/gacha/prefabs", "UIChallengeGachaOpeningView_ItemsGained");
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            UIChallengeGachaOpeningView view = overlaySubView.Create<UIChallengeGachaOpeningView>(gachaOpenViewPrefab);
            view.Initialize(context.Game, context.View, finalGachaItems, null, true);
            overlaySubView.Open(view);

            return finalGachaItems;
        }

        /// <summary>
        /// Rerolls the stored gacha set after an ad. It requires an existing set, a reroll count
        /// under the limit, and an active event with an entry challenge, and throws otherwise. Only
        /// a DISPLAYED ad result draws a new set and raises reRollTimes; any other state leaves
        /// both the items and the count unchanged.
        /// </summary>
        public static void WatchAdToRerollGacha(HouseGameAI gameAi, HouseGame game)
        {
            RefreshChallengeHGachaStore(game);
            if (game.storeManager.challengeHStoreData.gachaItems == null)
            {
                throw new UnityException("[ChallengeHouseAISubControllerExt].WatchAdToRerollGacha expected gacha to already be rolled once");
            }

            if (game.storeManager.challengeHStoreData.reRollTimes >= GACHA_MAX_DAILY_AD_REROLL)
            {
                throw new UnityException("[ChallengeHouseAISubControllerExt].WatchAdToRerollGacha Already Maxed Rerolls");
            }

            HouseChallengeEventDef chEventDef = HouseChallengeEventDef.GetCurActive();
            if (chEventDef == null)
            {
                throw new UnityException("[ChallengeHouseAISubControllerExt].WatchAdToRerollGacha No Active Event");
            }

            HouseChallengeDef challengeEventDef = chEventDef.GetHouseChallengeDefReadyForEntry();
            if (challengeEventDef == null)
            {
                throw new UnityException("[ChallengeHouseAISubControllerExt].WatchAdToRerollGacha No Active Challenge Def");
            }

            gameAi.WatchAd.Invoke("ChallengeHouseGachaReroll", state => 
            {
                if (state == AdViewState.DISPLAYED)
                {
                    LootChest[] chGachaItems = RollGachaOnly(challengeEventDef, game);
                    game.storeManager.challengeHStoreData.reRollTimes++;
                    game.SetChallengeGachaItems(chGachaItems);
                }
            }); //watch ad!
        }
        #endregion
    }
}
