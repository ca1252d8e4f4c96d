/*
 * Puts a device into an A/B test group from a random number in [0, 1] that is drawn once and kept
 * in PlayerPrefs under "abr_" plus the test name, so later sessions get the same answer. IsInTest
 * compares that number with Percent, and GroupID spreads the numbers below Percent across
 * GroupCount groups.
 */
using System;
using UnityEngine;

namespace Garnodor.Analytics {
    public class ABTest
    {

        private float randomNumberCache = -1f;

        public float Percent { get; set; }

        public string Name { get; set; }

        public int GroupCount { get; set; }

        public int GroupID
        {
            get
            {
                if (IsInTest)
                {
                    // With Percent 0.5 and GroupCount 2, a number of 0.2 gives ceil(0.8) = 1 and
                    // 0.3 gives ceil(1.2) = 2.
                    return Mathf.CeilToInt(RandomNumber / Percent * GroupCount);
                }
                return 0;
            }
        }

        private float RandomNumber
        {
            get
            {
                if (randomNumberCache < 0f)
                {
                    randomNumberCache = PlayerPrefs.GetFloat("abr_" + Name, -1);
                }
                if (randomNumberCache >= 0f)
                    return randomNumberCache;
                randomNumberCache = UnityEngine.Random.value;
                PlayerPrefs.SetFloat("abr_" + Name, randomNumberCache);

                return randomNumberCache;
            }
        }

        public bool IsInTest
        {
            get
            {
                return RandomNumber < Percent;
            }
        }


        public ABTest(float percent, string name, int groupCount)
        {
            Percent = percent;
            Name = name;
            GroupCount = groupCount;
        }
    }
}
