namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// One mailbox entry, found and removed by its instance id; each kind carries what its claim needs.
    /// </summary>
    public class Mail
    {
        public long instanceId;
    }

    public class MailChallengeHouseResult : Mail
    {
        public ChallengeHouseResult challengeHouseResult;
    }

    public class MailChallengeHouseVoted : Mail
    {
        public string eventId;
        public string challengeHouseDefId;
    }

    public class MailChallengeHouseSubmitted : Mail
    {
        public string eventId;
        public string challengeHouseDefId;
    }

    public class MailRaceResult : Mail
    {
        public string eventId;
        public dbLeaderboardEntry<Avatar>[] leaderboardEntries;
        public int rank;
    }

    public class MailPromoCode : Mail
    {
        public string promoCode;
    }
}
