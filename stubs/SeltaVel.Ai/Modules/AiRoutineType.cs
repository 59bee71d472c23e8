// Replacement for the framework's AiRoutineType, written from its callers.

namespace SeltaVel.Ai.Modules
{
	/// <summary>
	/// What an AI routine is for.
	/// </summary>
	public enum AiRoutineType
	{
		Behaviour,
		ShipMovement,
		AutomaticCombat,
		VehicleSystem,
		BEHAVIOURAL = Behaviour,
		behaviour = Behaviour,
		SHIP_MANOUEVRE = ShipMovement,
		naval = ShipMovement,
		aerial
	}
}
