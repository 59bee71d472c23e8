/*
 * Contract for pacing fire: CanFire checks a shot against a per-minute rate and the last fire
 * time, and OnFire records a shot.
 */
using SeltaVel.Core.Widgets;

namespace SeltaVel.Blocks.AdvCannonComponents
{
	public interface IFiringScheduler
	{
		bool IsBurst { get; }

		bool CanFire(float maxFireRatePerMinute, GameTime lastFireTime);

		void OnFire(GameTime lastFireTime);

		void MarkIdling(float maxFireRatePerMinute, GameTime lastFireTime);
	}
}
