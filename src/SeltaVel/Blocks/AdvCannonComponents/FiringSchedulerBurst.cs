/*
 * Paces shots in bursts. CanFire allows a shot while the number fired since the burst began is no
 * more than the whole intervals elapsed, and at most one shot per frame, so late shots can catch
 * up. OnFire stamps the burst start on the first shot and counts each shot. MarkIdling, after a
 * gap longer than one interval, moves the start to float.MaxValue so the next CanFire restarts the
 * burst.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using UnityEngine;

namespace SeltaVel.Blocks.AdvCannonComponents
{
	public class FiringSchedulerBurst : IFiringScheduler
	{
		public void MarkIdling(float maxFireRatePerMinute, GameTime lastFireTime)
		{
			if (lastFireTime.Since > 60f / maxFireRatePerMinute)
			{
				this._burstStartTime = float.MaxValue;
			}
		}

		public bool IsBurst
		{
			get
			{
				return true;
			}
		}

		public void OnFire(GameTime lastFireTime)
		{
			if (this._burstShotsFired == 0)
			{
				this._burstStartTime = GameTimer.Instance.TimeCache;
			}
			this._burstShotsFired++;
		}

		public bool CanFire(float maxFireRatePerMinute, GameTime lastFireTime)
		{
			if (this._lastAllowedFrame == GameTimer.Instance.FrameCounter)
			{
				return false;
			}
			float timeCache = GameTimer.Instance.TimeCache;
			float elapsed = timeCache - this._burstStartTime;
			float shotInterval = 60f / maxFireRatePerMinute;
			int shotsAllowed = Mathf.FloorToInt(elapsed / shotInterval);
			// Restart the burst when the clock is behind its start or the count has drifted more
			// than 5 shots either way. For example, at 600 per minute the interval is 0.1, so 1.05
			// elapsed allows 10 shots: with 4 fired it resets, and with 12 fired it refuses.
			if (elapsed < 0f || shotsAllowed > this._burstShotsFired + 5 || shotsAllowed < this._burstShotsFired - 5)
			{
				this._burstStartTime = timeCache;
				this._burstShotsFired = 0;
			}
			else if (shotsAllowed < this._burstShotsFired)
			{
				return false;
			}
			this._lastAllowedFrame = GameTimer.Instance.FrameCounter;
			return true;
		}

		private float _burstStartTime;

		private int _burstShotsFired;

		private ulong _lastAllowedFrame;
	}
}
