// Replacement for the framework's ITicker (says yes once each period), written from its callers.
namespace SeltaVel.Core.Widgets
{
	public interface ITicker
	{
		/// <summary>True when the period has passed since the last reset (or a one-shot is queued), and then resets.</summary>
		bool CheckAndReset();

		/// <summary>Makes the next CheckAndReset say yes.</summary>
		void QueueOneShot();

		/// <summary>Resets the period to start now.</summary>
		void Now();
	}
}
