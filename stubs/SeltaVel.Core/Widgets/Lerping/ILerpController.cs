// Replacement for the framework's ILerpController (a value that moves towards a target over time), written from its callers.
namespace SeltaVel.Core.Widgets.Lerping
{
	public interface ILerpController
	{
		/// <summary>Where the value is now.</summary>
		float Current { get; }

		/// <summary>Seconds the value takes to go from 0 to 1.</summary>
		float LerpTime { get; set; }

		void AimFor(float target);

		/// <summary>Moves the value towards its target for the seconds passed.</summary>
		void Update(float deltaTime);
	}
}
