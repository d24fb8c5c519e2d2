namespace Miraren.AdorableGarden
{
    public partial class ChallengeHouse
    {
        /// <summary>
        /// The entry's rating from the votes so far, in stars (0 to 5).
        /// </summary>
        public float normalizedRating;
    }
}
