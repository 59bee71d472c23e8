/*
 * Keeps one MissileWarning per projectile, keyed by its UniqueId, in both a list and a dictionary
 * guarded by one lock. MissileDetected adds new warnings or refreshes known ones, BotherChecking
 * tells callers whether a recheck is due, and RunCulling drops stale or inactive warnings. After
 * CleanUp, detection and culling do nothing.
 */
using System.Collections.Generic;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Game.Pools;

public class MissileWarningManager
{
	public List<MissileWarning> Warnings { get; private set; } = new List<MissileWarning>();

	public Dictionary<int, MissileWarning> DetectionTimes { get; private set; } = new Dictionary<int, MissileWarning>();

	public MissileWarningManager CleanUp()
	{
		this.Active = false;
		object @lock = this.LOCK;
		lock (@lock)
		{
			for (int i = 0; i < this.Warnings.Count; i++)
			{
				MissileWarning missileWarning = this.Warnings[i];
				missileWarning.CleanUp();
			}
			this.DetectionTimes.Clear();
			this.Warnings.Clear();
		}
		return null;
	}

	public bool BotherChecking(IProjectile P)
	{
		MissileWarning missileWarning;
		lock (this.LOCK)
		{
			// True for an unknown projectile or one last spotted at least 0.15 s ago; a projectile
			// spotted 0.1 s ago returns false.
			return !this.DetectionTimes.TryGetValue(P.UniqueId, out missileWarning) || missileWarning.LastSpotted.Since >= MissileWarningManager.AvoidRecheckTime;
		}
	}

	public bool MissileDetected(IProjectile P)
	{
		if (this.Active && P != null)
		{
			MissileWarning missileWarning;
			bool known;
			lock (this.LOCK)
			{
				known = this.DetectionTimes.TryGetValue(P.UniqueId, out missileWarning);
			}
			if (!known)
			{
				object @lock = this.LOCK;
				lock (@lock)
				{
					// Checked again under the same lock that does the adding, so two callers
					// cannot both create a warning for one projectile; the one that loses returns
					// false.
					if (!this.DetectionTimes.TryGetValue(P.UniqueId, out missileWarning))
					{
						missileWarning = new MissileWarning(P);
						this.DetectionTimes.Add(P.UniqueId, missileWarning);
						this.Warnings.Add(missileWarning);
						return true;
					}
				}
				return false;
			}
			missileWarning.Spotted();
		}
		return false;
	}

	public void RunCulling()
	{
		if (this.Active && this._cullTicker.CheckAndReset())
		{
			int count = this.Warnings.Count;
			// Walks backwards so RemoveAt does not shift entries that have not yet been visited.
			for (int i = count - 1; i >= 0; i--)
			{
				MissileWarning missileWarning = this.Warnings[i];
				if (missileWarning.LastSpotted.Since > MissileWarningManager.StaleOutTime || !missileWarning.P.IsActive)
				{
					object @lock = this.LOCK;
					lock (@lock)
					{
						// The dictionary entry is removed before CleanUp, because CleanUp clears
						// P.
						this.DetectionTimes.Remove(missileWarning.P.UniqueId);
						missileWarning.CleanUp();
						this.Warnings.RemoveAt(i);
					}
				}
			}
		}
	}

	private bool Active = true;

	public static float AvoidRecheckTime = 0.15f;

	public static float StaleOutTime = 0.2f;

	private readonly object LOCK = new object();

	private readonly ITicker _cullTicker = new Ticker_GameTime(0.1f);
}
