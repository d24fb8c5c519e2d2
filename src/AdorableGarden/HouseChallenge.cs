using System;
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden
{
    /// <summary>
    /// A design-challenge event: its challenge houses, each open for entry in its own submit window.
    /// </summary>
    public class HouseChallengeEventDef : LiveEventDefBase<HouseChallengeEventDef>
    {
        public HouseChallengeDef[] houseChallengeDefs = new HouseChallengeDef[0];

        public static HouseChallengeEventDef GetCurActive()
        {
            return GetActive();
        }

        public static HouseChallengeEventDef GetEventDef(string id)
        {
            return GetById(id);
        }

        /// <summary>
        /// The event's place among all challenge events by start time, or -1 for an unknown id.
        /// </summary>
        public static int GetHouseChallengeEventDefIndex(string id)
        {
            return All.OrderBy(def => def.startAt).ToList().FindIndex(def => def.id == id);
        }

        public HouseChallengeDef GetHouseChallengeDef(string challengeHouseId)
        {
            return Array.Find(houseChallengeDefs, def => def.GetChallengeHouseId() == challengeHouseId);
        }

        /// <summary>
        /// The challenge house whose submit window holds now, or null.
        /// </summary>
        public HouseChallengeDef GetHouseChallengeDefReadyForEntry()
        {
            long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            return Array.Find(houseChallengeDefs, def => def.submitStart <= now && now < def.submitEnd);
        }
    }

    /// <summary>
    /// One challenge house: the house to decorate under its tag rule, the submit window and the end
    /// of voting (Unix seconds).
    /// </summary>
    public partial class HouseChallengeDef
    {
        public string houseTemplateId;
        public int tagIndex;
        public long submitStart;
        public long submitEnd;
        public long voteEnd;
        /// <summary>
        /// The required tag: dropType names the tag, dropCount how many tagged decor.
        /// </summary>
        public LootChest[] hDecorReq;

        public static string GetChallengeHouseId(string houseTemplateId, int tagIndex)
        {
            return houseTemplateId + "_" + tagIndex;
        }

        public string GetChallengeHouseId()
        {
            return GetChallengeHouseId(houseTemplateId, tagIndex);
        }
    }

    public enum ChallengeHouseStatus
    {
        None,
        Locked,
        NEW,
        Enterable,
        InProgress,
        SUBMITTED,
        Submitted = SUBMITTED,
        ReadyToClaim,
        Completed,
        IncompleteAndPastDeadline,
    }

    /// <summary>
    /// The player's entry in a challenge house, as the server keeps it.
    /// </summary>
    public partial class ChallengeHouse : House
    {
        public ChallengeHouseStatus status;
        public int tagIndex;
        public long submittedAt;
        public long readyToClaimAt;

        public ChallengeHouse() : base(new HouseType(HouseCategory.Challenge), null)
        {
        }

        public long GetReadyToClaimAt()
        {
            return readyToClaimAt;
        }
    }

    /// <summary>
    /// The player's state in one challenge event: entries by challenge house id, readiness and the
    /// daily vote allowance.
    /// </summary>
    public class ChallengeHouseManager
    {
        public string challengeId;
        public bool isReady;
        public long lastVotesResetAt;
        public int votesLeft;
        public Dictionary<string, ChallengeHouse> houses = new Dictionary<string, ChallengeHouse>();

        public ChallengeHouse GetChallengeHouse(string challengeHouseId)
        {
            ChallengeHouse challengeHouse;
            return challengeHouseId != null && houses.TryGetValue(challengeHouseId, out challengeHouse) ? challengeHouse : null;
        }
    }

    /// <summary>
    /// One house offered in a vote: whose it is, the challenge it entered and its rating so far.
    /// </summary>
    public class ChallengeHouseVoteOption
    {
        public string eventId;
        public string challengeHouseId;
        public string pid;
        public House house;
        public float normalizedRating;
    }
}
