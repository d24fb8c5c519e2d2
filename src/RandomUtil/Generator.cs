namespace RandomUtil
{
    /// <summary>
    /// A seeded random number generator, so a draw sequence can be repeated from its seed.
    /// </summary>
    public class Generator
    {
        private System.Random random;

        public Generator(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>
        /// An int in [min, max); max itself is never returned.
        /// </summary>
        public int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        /// <summary>
        /// A float in [min, max].
        /// </summary>
        public float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
