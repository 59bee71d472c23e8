using System;
using SeltaVel.Core.Widgets;
using UnityEngine.Events;
using Random = UnityEngine.Random;

namespace SeltaVel.Blocks.AdvCannonComponents
{
    /// <summary>
    /// A gun fires when it "has the time" to do so. I.e. if the current fire rate is 2, and the last time we fired was
    /// 1 second ago - we're good to go!
    /// </summary>
    public class FiringSchedulerRate : IFiringScheduler
    {
        public bool IsBurst => false;

        /// <summary>
        /// The check compares the reciprocal of the gap against the rate. With a gap of 0.5 units,
        /// 1 / (0.5 / 60) = 120, so a rate of 120 or more allows firing; a zero gap gives infinity
        /// and never fires.
        /// </summary>
        public bool CanFire(float maxFireRatePerMinute, GameTime lastFireTime)
        {
            // how many seconds since last shot?
            float deltaInSeconds = lastFireTime.Since / 60f;
            // how many times can we fit this gap?
            float oneShotFitsHowMany = 1f / deltaInSeconds;
            // have we waited longer than required to fire shots?
            if (oneShotFitsHowMany > maxFireRatePerMinute)
            {
                return false;
            }

            return true;
        }

        public void OnFire(GameTime lastFireTime)
        {
            // Resets the shared timestamp so the next CanFire measures from this shot.
            lastFireTime.Now();
        }

        public void MarkIdling(float maxFireRatePerMinute, GameTime lastFireTime)
        {
        }
    }
}
