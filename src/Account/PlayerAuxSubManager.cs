using System;
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using UnityEngine;

namespace Miraren.Account
{
    /// <summary>
    /// Calls the game server's generic APIs. With no server, a call answers at once, from what it
    /// was sent: the results hold the call's own arguments, a race call's answer comes from the
    /// player's race record (AnswerRace), a design challenge call's from the player's challenge
    /// entries and the other players' entries it keeps (AnswerChallenge), and name-change's from the
    /// player's name record: it holds the sent name and one credit fewer.
    /// </summary>
    public class PlayerAuxSubManager : MetaSubManager
    {
        /// <summary>
        /// The other players a race's group holds beside the player.
        /// </summary>
        const int RACE_RIVALS = 11;

        /// <summary>
        /// The other players' entries a design challenge holds beside the player's.
        /// </summary>
        const int CHALLENGE_RIVALS = 11;

        int numOngoingApiCalls;
        DbPlayerAux dbPlayerAux;
        RandomUtil.Generator raceRng = new RandomUtil.Generator(Environment.TickCount);

        /// <summary>
        /// Each design challenge's entries (by event and challenge house id), and each entry's votes
        /// won and pairs it was shown in (by player id).
        /// </summary>
        Dictionary<string, List<ChallengeHouseVoteOption>> challengeEntries = new Dictionary<string, List<ChallengeHouseVoteOption>>();
        Dictionary<string, int[]> challengeVotes = new Dictionary<string, int[]>();

        /// <summary>
        /// The player's mails as the server holds them: the garden's mailbox, which its start hands
        /// here (what the server sent, less the mails claimed).
        /// </summary>
        public MailboxManager playerMailbox;

        /// <summary>
        /// The player's name record as the server holds it: the garden's, which its start hands here.
        /// </summary>
        public NameManager playerName;

        protected override void OnInit()
        {
            dbPlayerAux = new DbPlayerAux();
        }

        /// <summary>
        /// Null until initialised.
        /// </summary>
        public DbPlayerAux GetDbPlayerAux()
        {
            return dbPlayerAux;
        }

        public bool HasOngoingApi()
        {
            return numOngoingApiCalls > 0;
        }

        public void ServerGeneric(string api, Action<Dictionary<string, object>> onSuccess, params KeyValuePair<string, object>[] args)
        {
            ServerGeneric(api, onSuccess, null, true, args);
        }

        public void ServerGeneric(string api, Action<Dictionary<string, object>> onSuccess, bool isBlocking, params KeyValuePair<string, object>[] args)
        {
            ServerGeneric(api, onSuccess, null, isBlocking, args);
        }

        public void ServerGeneric(string api, Action<Dictionary<string, object>> onSuccess, bool isBlocking, float timeoutSec, params KeyValuePair<string, object>[] args)
        {
            ServerGeneric(api, onSuccess, null, isBlocking, args);
        }

        /// <summary>
        /// onError would get a server error's text; the stand-in server answers every call.
        /// </summary>
        public void ServerGeneric(string api, Action<Dictionary<string, object>> onSuccess, Func<string, bool> onError, bool isBlocking, params KeyValuePair<string, object>[] args)
        {
            SkyDebug.Log("[PlayerAuxSubManager].ServerGeneric " + api);
            Dictionary<string, object> results = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> arg in args)
            {
                results[arg.Key] = arg.Value;
            }
            if (api.StartsWith("race-"))
            {
                AnswerRace(api, (string)results["eventId"], results);
            }
            else if (api.StartsWith("challengehouse-"))
            {
                AnswerChallenge(api, results);
            }
            else if (api == "name-change")
            {
                playerName = new NameManager { name = (string)results["newName"], nameChangeCredits = playerName.nameChangeCredits - 1 };
                results["nameManager"] = FullSerializerUtil.Serialize(playerName);
            }
            numOngoingApiCalls++;
            try
            {
                onSuccess?.Invoke(results);
            }
            finally
            {
                numOngoingApiCalls--;
            }
        }

        /// <summary>
        /// The race calls answer from the player's race record (playerAuxData.raceAuxManager), whose
        /// leaderboard holds the player's group: race-start opens it for the sent event with the
        /// player's entry and RACE_RIVALS rivals of random looks at no points, each named from its player
        /// id, race-update-points adds the sent journal's points to the player's score, and to each
        /// rival's a random share of up to twice as many, and answers the entries it counted with the
        /// leaderboard, and
        /// race-claim-expired closes it, mailing the player the race's result: it answers the player's
        /// mailbox with the result added, under the id after the highest the mailbox holds.
        /// </summary>
        void AnswerRace(string api, string eventId, Dictionary<string, object> results)
        {
            PlayerAuxData auxData = dbPlayerAux.playerAuxData;
            string pid = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer()?.pid;
            if (api == "race-start" && auxData.raceAuxManager?.liveEventId != eventId)
            {
                List<dbLeaderboardEntry<Avatar>> entries = new List<dbLeaderboardEntry<Avatar>> { new dbLeaderboardEntry<Avatar> { pid = pid } };
                for (int rival = 0; rival < RACE_RIVALS; rival++)
                {
                    string rivalPid = Guid.NewGuid().ToString("N");
                    entries.Add(new dbLeaderboardEntry<Avatar> { pid = rivalPid, name = "Player " + rivalPid.Substring(0, 5).ToUpperInvariant(), json = Avatar.CreateRandom(UnitUtil.UNIT_ID_AVATAR_YOU) });
                }
                auxData.raceAuxManager = new RaceAuxManager { liveEventId = eventId, leaderboardEntries = entries.ToArray() };
            }
            else if (api == "race-update-points")
            {
                RacePointEntry[] journal = (RacePointEntry[])results["racePointsJournal"];
                int points = journal.Sum(entry => entry.pts);
                foreach (dbLeaderboardEntry<Avatar> entry in auxData.raceAuxManager.leaderboardEntries)
                {
                    entry.score += entry.pid == pid ? points : raceRng.Range(0, 2 * points + 1);
                }
                results["consumedRaceEntries"] = FullSerializerUtil.Serialize(journal.Select(entry => entry.uid).ToArray());
                results["leaderboardEntries"] = FullSerializerUtil.Serialize(auxData.raceAuxManager.leaderboardEntries);
                return;
            }
            else if (api == "race-claim-expired")
            {
                dbLeaderboardEntry<Avatar>[] entries = auxData.raceAuxManager.leaderboardEntries;
                results["mailboxManager"] = MailboxWith(new MailRaceResult { eventId = eventId, leaderboardEntries = entries, rank = Array.FindIndex(entries, entry => entry.pid == pid) });
                auxData.raceAuxManager = new RaceAuxManager();
            }
            results["raceAuxManager"] = FullSerializerUtil.Serialize(auxData.raceAuxManager);
        }

        /// <summary>
        /// The player's mailbox with the mail added under the id after the highest it holds, serialized.
        /// </summary>
        string MailboxWith(Mail mail)
        {
            MailboxManager mailbox = new MailboxManager();
            mailbox.CopyFrom(playerMailbox);
            mail.instanceId = playerMailbox.mails.Select(held => held.instanceId).DefaultIfEmpty().Max() + 1;
            mailbox.mails.Add(mail);
            return FullSerializerUtil.Serialize(mailbox);
        }

        /// <summary>
        /// The design challenge calls answer from the player's challenge entries (playerAuxData's
        /// challengeHouseManagers, the last the current event's), which every answer holds, and from the
        /// challenge's entries: the player's own and CHALLENGE_RIVALS other players' (each made at the
        /// challenge's first call, its house the challenge house with the tag's decor it requires, at
        /// random from the decor of that tag; a few votes of random outcome already cast on it), rated
        /// 5 stars times the share of their pairs they won.
        /// challengehouse-submit files the sent house as the player's entry, submitted now, claimable at
        /// the vote's end, and mails the submit reward; challengehouse-vote-start offers the player, in
        /// the player's aux record, a pair of other players' entries for each vote left; challengehouse-vote-submit
        /// counts the sent pids as the winners of the offered pairs, takes the votes from those left and
        /// mails the vote's thanks; challengehouse-claim lets each other player vote once between the
        /// player's entry and another (at random), completes the entry with its rating and mails the result;
        /// challengehouse-refresh opens the player's entry for the active event when none is held.
        /// </summary>
        void AnswerChallenge(string api, Dictionary<string, object> results)
        {
            PlayerAuxData auxData = dbPlayerAux.playerAuxData;
            string pid = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer()?.pid ?? "";
            ChallengeHouseManager manager = auxData.challengeHouseManagers?.LastOrDefault();
            HouseChallengeEventDef eventDef = HouseChallengeEventDef.GetEventDef(manager?.challengeId);
            long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (api == "challengehouse-submit")
            {
                HouseChallengeDef def = eventDef.GetHouseChallengeDef((string)results["challengeHouseDefId"]);
                ChallengeHouse entry = FullSerializerUtil.Deserialize<ChallengeHouse>((string)results["house"]);
                entry.status = ChallengeHouseStatus.SUBMITTED;
                entry.tagIndex = def.tagIndex;
                entry.submittedAt = now;
                entry.readyToClaimAt = def.voteEnd;
                manager.houses[def.GetChallengeHouseId()] = entry;
                ChallengeEntries(eventDef, def).Add(new ChallengeHouseVoteOption { eventId = eventDef.id, challengeHouseId = def.GetChallengeHouseId(), pid = pid, house = entry });
                results["mailboxManager"] = MailboxWith(new MailChallengeHouseSubmitted { eventId = eventDef.id, challengeHouseDefId = def.GetChallengeHouseId() });
            }
            else if (api == "challengehouse-vote-start")
            {
                HouseChallengeDef def = eventDef?.houseChallengeDefs.FirstOrDefault(challenge => challenge.submitStart <= now && now < challenge.voteEnd);
                List<ChallengeHouseVoteOption> others = def == null ? new List<ChallengeHouseVoteOption>() : ChallengeEntries(eventDef, def).Where(entry => entry.pid != pid).ToList();
                List<ChallengeHouseVoteOption> options = new List<ChallengeHouseVoteOption>();
                for (int pair = 0; pair < manager.votesLeft && others.Count >= 2; pair++)
                {
                    int first = raceRng.Range(0, others.Count);
                    int second = (first + raceRng.Range(1, others.Count)) % others.Count;
                    options.Add(others[first]);
                    options.Add(others[second]);
                }
                auxData.options = options.ToArray();
                results["houseVoteInfo"] = FullSerializerUtil.Serialize(new HouseVoteInfo { options = auxData.options });
            }
            else if (api == "challengehouse-vote-submit")
            {
                string[] winners = (string[])results["pids"];
                for (int pair = 0; pair < winners.Length && 2 * pair + 1 < (auxData.options?.Length ?? 0); pair++)
                {
                    CountVote(auxData.options[2 * pair], auxData.options[2 * pair + 1], winners[pair]);
                }
                manager.votesLeft = Math.Max(0, manager.votesLeft - winners.Length);
                auxData.options = null;
                results["mailboxManager"] = MailboxWith(new MailChallengeHouseVoted { eventId = (string)results["eventId"], challengeHouseDefId = (string)results["challengeHouseDefId"] });
            }
            else if (api == "challengehouse-claim")
            {
                ChallengeHouseManager claimed = auxData.challengeHouseManagers.First(held => held.challengeId == (string)results["houseChallengeEventId"]);
                HouseChallengeEventDef claimedEvent = HouseChallengeEventDef.GetEventDef(claimed.challengeId);
                HouseChallengeDef def = claimedEvent.GetHouseChallengeDef((string)results["houseChallengeDefId"]);
                List<ChallengeHouseVoteOption> entries = ChallengeEntries(claimedEvent, def);
                ChallengeHouse entry = claimed.houses[def.GetChallengeHouseId()];
                ChallengeHouseVoteOption mine = entries.FirstOrDefault(held => held.pid == pid);
                if (mine == null)
                {
                    entries.Add(mine = new ChallengeHouseVoteOption { eventId = claimed.challengeId, challengeHouseId = def.GetChallengeHouseId(), pid = pid, house = entry });
                }
                foreach (ChallengeHouseVoteOption voter in entries.Where(held => held.pid != pid).ToList())
                {
                    ChallengeHouseVoteOption other = entries[raceRng.Range(0, entries.Count)];
                    other = other == mine ? voter : other;
                    CountVote(mine, other, raceRng.Range(0, 2) == 0 ? mine.pid : other.pid);
                }
                entry.status = ChallengeHouseStatus.Completed;
                entry.normalizedRating = mine.normalizedRating;
                results["mailboxManager"] = MailboxWith(new MailChallengeHouseResult { challengeHouseResult = new ChallengeHouseResult { eventId = claimed.challengeId, challengeHouseId = def.GetChallengeHouseId(), normalizedRating = entry.normalizedRating, house = entry } });
            }
            else if (HouseChallengeEventDef.GetCurActive() is HouseChallengeEventDef active && auxData.challengeHouseManagers?.Any(held => held.challengeId == active.id) != true)
            {
                auxData.challengeHouseManagers = (auxData.challengeHouseManagers ?? new ChallengeHouseManager[0]).Append(new ChallengeHouseManager { challengeId = active.id }).ToArray();
            }
            results["challengeHouseManagers"] = FullSerializerUtil.Serialize(auxData.challengeHouseManagers);
        }

        /// <summary>
        /// The challenge's entries, the other players' made at its first call.
        /// </summary>
        List<ChallengeHouseVoteOption> ChallengeEntries(HouseChallengeEventDef eventDef, HouseChallengeDef def)
        {
            string key = eventDef.id + "/" + def.GetChallengeHouseId();
            if (!challengeEntries.TryGetValue(key, out List<ChallengeHouseVoteOption> entries))
            {
                HouseDecorTags tag = (HouseTemplate.GetById(def.houseTemplateId) as ChallengeHTemplate).possibleTags[def.tagIndex];
                string[] tagDecorIds = HouseTemplate.GetAll().SelectMany(template => template.decorCount ?? new StringIntPair[0]).Select(pair => pair.key)
                    .Where(decorId => HouseDecorTemplate.GetById(decorId)?.decorTag == tag).Distinct().ToArray();
                entries = new List<ChallengeHouseVoteOption>();
                for (int rival = 0; rival < CHALLENGE_RIVALS; rival++)
                {
                    House house = new House(HouseType.Event, def.houseTemplateId);
                    for (int decor = 0; decor < (int)def.hDecorReq[0].dropCount && tagDecorIds.Length > 0; decor++)
                    {
                        house.AddHouseDecor(new HouseDecor(decor + 1, tagDecorIds[raceRng.Range(0, tagDecorIds.Length)], new Vector2(raceRng.Range(-3, 4), raceRng.Range(-3, 4)), Vector2.one, true, true));
                    }
                    ChallengeHouseVoteOption entry = new ChallengeHouseVoteOption { eventId = eventDef.id, challengeHouseId = def.GetChallengeHouseId(), pid = Guid.NewGuid().ToString("N"), house = house };
                    int shown = raceRng.Range(1, 11);
                    challengeVotes[entry.pid] = new[] { raceRng.Range(0, shown + 1), shown };
                    entry.normalizedRating = 5f * challengeVotes[entry.pid][0] / shown;
                    entries.Add(entry);
                }
                challengeEntries[key] = entries;
            }
            return entries;
        }

        /// <summary>
        /// One vote between two entries: both were shown, the winner (by player id) won it; their
        /// ratings follow.
        /// </summary>
        void CountVote(ChallengeHouseVoteOption first, ChallengeHouseVoteOption second, string winnerPid)
        {
            foreach (ChallengeHouseVoteOption entry in new[] { first, second })
            {
                int[] votes = challengeVotes.TryGetValue(entry.pid, out int[] held) ? held : challengeVotes[entry.pid] = new int[2];
                votes[0] += entry.pid == winnerPid ? 1 : 0;
                votes[1]++;
                entry.normalizedRating = 5f * votes[0] / votes[1];
            }
        }
    }
}
