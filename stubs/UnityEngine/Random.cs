// Stand-in for UnityEngine.Random: a deterministic xorshift128 generator, seeded with a fixed seed at start.
namespace UnityEngine
{
    public static class Random
    {
        private static uint s0, s1, s2, s3;

        static Random() => InitState(0);

        public static void InitState(int seed)
        {
            // Spread the seed over the four state words with a mixing hash, so that close seeds
            // (such as consecutive frame counts) give unrelated first numbers.
            uint x = (uint)seed;
            s0 = Mix(ref x); s1 = Mix(ref x); s2 = Mix(ref x); s3 = Mix(ref x);
            if ((s0 | s1 | s2 | s3) == 0) s0 = 1;
        }

        private static uint Mix(ref uint x)
        {
            uint z = x += 0x9E3779B9u;
            z = (z ^ (z >> 16)) * 0x85EBCA6Bu;
            z = (z ^ (z >> 13)) * 0xC2B2AE35u;
            return z ^ (z >> 16);
        }

        private static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // In [0, 1], both ends included.
        public static float value => (float)(NextUInt() / (double)uint.MaxValue);

        // In [min, max); min when max <= min.
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return (int)(min + (long)(NextUInt() % (ulong)((long)max - min)));
        }

        // In [min, max], both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
