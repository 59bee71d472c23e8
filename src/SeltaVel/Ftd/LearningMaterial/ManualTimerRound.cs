/*
 * Buckets a duration in seconds for analytics: nearest multiple of 2 up to 10, of 5 below 30,
 * otherwise of 30 capped at 180.
 */
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Ftd.LearningMaterial
{
    public static class ManualTimerRound
    {
        public static int Round(float time)
        {
            if (time <= 10)
                return (int) time.
                    RoundToNearestMultipleOf(2);

            if( time < 30)
                return (int) time.
                    RoundToNearestMultipleOf(5);

            return (int) Mathf.Min(180, time).
                RoundToNearestMultipleOf(30);
        }
    }
}
