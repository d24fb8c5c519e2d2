using Miraren.Numeric;

namespace RandomUtil
{
    /// <summary>
    /// A random source of its own (xorshift), seeded from an engine random state, so that draws here do not move
    /// the engine's shared sequence.
    /// </summary>
    public class Generator
    {
        uint state;

        public Generator(UnityEngine.Random.State seed)
        {
            state = (uint)seed.GetHashCode() | 1u;
        }

        public Generator(int seed)
        {
            state = (uint)seed | 1u;
        }

        uint Next()
        {
            state ^= state << 13;
            state ^= state >> 17;
            state ^= state << 5;
            return state;
        }

        public double NextDouble() => (Next() & 0xFFFFFFu) / (double)0x1000000;

        /// <summary>
        /// min inclusive, max exclusive; max &lt;= min gives min.
        /// </summary>
        public int Range(int min, int max) => max > min ? (int)(min + Next() % (uint)(max - min)) : min;

        public float Range(float min, float max) => min + (max - min) * (float)NextDouble();

        public SkyNum Range(SkyNum min, SkyNum max) => min + (max - min) * NextDouble();
    }
}
