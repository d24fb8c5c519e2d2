namespace Miraren.AdorableGarden
{
    public partial class ChallengeHouse
    {
        /// <summary>
        /// The rating the entry finished with (0 to 5 stars), once the challenge is completed.
        /// </summary>
        public float normalizedRating;
    }
}
