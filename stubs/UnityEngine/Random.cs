// Stand-in for the Unity engine's Random: ranges and values backed by System.Random.
namespace UnityEngine
{
    public static class Random
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private static System.Random _random = new System.Random();

        /// <summary>
        /// NextDouble stays below 1, so value and the float Range never reach their upper bound,
        /// which Unity includes.
        /// </summary>
        public static float value { get { return (float)_random.NextDouble(); } }
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public static void InitState(int seed)
        {
            _random = new System.Random(seed);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            return minInclusive < maxExclusive ? _random.Next(minInclusive, maxExclusive) : _random.Next(maxExclusive + 1, minInclusive + 1);
        }
        #endregion
    }
}
