using System;
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Model;
using Miraren.Util;

namespace Miraren.Account
{
    /// <summary>
    /// Calls the game server's generic APIs. With no server, a call answers at once, from what it
    /// was sent: the results hold the call's own arguments, and a race call's answer comes from the
    /// player's race record (AnswerRace).
    /// </summary>
    public class PlayerAuxSubManager : MetaSubManager
    {
        /// <summary>
        /// The other players a race's group holds beside the player.
        /// </summary>
        const int RACE_RIVALS = 11;

        int numOngoingApiCalls;
        DbPlayerAux dbPlayerAux;
        RandomUtil.Generator raceRng = new RandomUtil.Generator(Environment.TickCount);

        /// <summary>
        /// The player's mails as the server holds them: the garden's mailbox, which its start hands
        /// here (what the server sent, less the mails claimed).
        /// </summary>
        public MailboxManager playerMailbox;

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
                MailboxManager mailbox = new MailboxManager();
                mailbox.CopyFrom(playerMailbox);
                mailbox.mails.Add(new MailRaceResult { instanceId = playerMailbox.mails.Select(mail => mail.instanceId).DefaultIfEmpty().Max() + 1, eventId = eventId, leaderboardEntries = entries, rank = Array.FindIndex(entries, entry => entry.pid == pid) });
                results["mailboxManager"] = FullSerializerUtil.Serialize(mailbox);
                auxData.raceAuxManager = new RaceAuxManager();
            }
            results["raceAuxManager"] = FullSerializerUtil.Serialize(auxData.raceAuxManager);
        }
    }
}
