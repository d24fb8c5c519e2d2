namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A rated challenge house: its event, challenge, the rating (0-5) and the house as submitted.
    /// </summary>
    public class ChallengeHouseResult
    {
        public string eventId;
        public string challengeHouseId;
        public float normalizedRating;
        public House house;
    }
}
