// Replacement for the framework's AdditionalAbsract (an additional AI routine run every update), written from its callers.
using SeltaVel.Ai.Modules.Additional;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;

namespace SeltaVel.Ai.Modules
{
	/// <summary>
	/// An AI routine run every update beside the behaviour and manoeuvre, while it is enabled.
	/// </summary>
	public abstract class AdditionalAbsract : AiBaseAbstract, IAiVehicleAdditionalRoutine
	{
		public VarBool Enabled { get; } = new VarBool(true);

		public override AiRoutineType RoutineType
		{
			get
			{
				return AiRoutineType.VehicleSystem;
			}
		}

		public abstract void Run(ISectorTimeStep dt);
	}
}
