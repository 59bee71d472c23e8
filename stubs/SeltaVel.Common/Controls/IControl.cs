// Replacement for the framework's IControl, written from its callers.
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Core.Timing;

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// The whole of a construct's controls: what blocks may ask of them, and what the construct and
	/// its AI do with them.
	/// </summary>
	public interface IControl : IControlRestricted
	{
		float GetDrive(Drive drive);
		void SetDrivesToZero();
		void MakeRequestToCustomTag(string tag, float value);
		void RunFixedUpdate(ISectorTimeStep dt);
		float[] Serialize();
		void Deserialise(float[] data);
	}
}
