// Replacement for the framework's IGameTimer (the game clock that drives each frame's events), written from its callers.
namespace SeltaVel.Core.Timing
{
	public interface IGameTimer
	{
		float GameTime { get; }

		float TimeCache { get; }

		float DeltaTimeCache { get; }

		float FixedDeltaTimeCache { get; }

		float TimeScaleCache { get; }

		float RealTimeSinceStartUpCache { get; }

		ulong FrameCounter { get; }

		void Reset();
	}
}
