// Replacement for the framework's IManoeuvre, written from its callers.
using System.Text;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;

namespace SeltaVel.Ai.Modules.Manoeuvre
{
	/// <summary>
	/// Steers a platform to a point.
	/// </summary>
	public interface IManoeuvre
	{
		SteerPoint LastSteerPoint { get; }
		StringBuilder Messenger { get; }
		void GoHere(SteerPoint point);

		/// <summary>
		/// Whether the platform's velocity rather than its forward direction says where it is heading.
		/// </summary>
		bool IsUsingVelocityInsteadOfForward { get; }
	}
}
