// Replacement for the framework's IPropulsionModule, written from its callers.
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// A responding module that drives propulsion.
	/// </summary>
	public interface IPropulsionModule : IModule
	{
		VarFloatClamp PowerScale { get; }
		PropulsionRequest Request { get; }
		float NominalMaxForce { get; set; }
		Orientations OrientationWithRespectToConstruct { get; set; }
		PropulsionBlockType Type { get; }
		Var<float> UpScale { get; }
	}
}
