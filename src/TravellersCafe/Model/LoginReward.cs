namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The player's progress on one login reward calendar: the last day claimed (-1 none) and when the current
    /// day started (unix seconds).
    /// </summary>
    public class LoginReward
    {
        public string templateId;
        public short claimedIndex = -1;
        public long lastClaimedAt;
    }
}
