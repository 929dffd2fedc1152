// Stand-in for Unity's Random (UnityEngine): Range and value backed by System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _rng = new System.Random();

        // 0..1, both ends included (as in Unity).
        public static float value
        {
            get { return _rng.Next(0, 0x1000001) / (float)0x1000000; }
        }

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // max excluded; returns min when the range is empty.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            return _rng.Next(minInclusive, maxExclusive);
        }
    }
}
