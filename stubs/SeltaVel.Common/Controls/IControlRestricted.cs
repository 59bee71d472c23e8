// Replacement for the framework's IControlRestricted, written from its callers.
using SeltaVel.Common.Controls.ConstructModules;

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// What blocks may ask of a construct's controls: to request controls, set drives and register
	/// responding modules, and what was requested in the last update.
	/// </summary>
	public interface IControlRestricted
	{
		ControlInputs Last { get; }
		RespondingModuleList RespondingModules { get; }
		float MainSpeed { get; }
		float Secondary { get; }
		float Tertiary { get; }
		void MakeRequest(ControlType control, float value);
		void SetRequest(ControlType control, float value);
		void SetDrive(Drive drive, float value);
		void StopDrive(Drive drive);
		void AddRemove(IBlockStateChange change, params RespondingModule[] modules);
		void PlayerControllingNow();
		bool IsPlayerOverridingControls();
	}
}
