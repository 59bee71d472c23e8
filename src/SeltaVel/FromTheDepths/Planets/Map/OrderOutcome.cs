/*
 * Result of giving an order: a force or fleet success, single or multiple, or a Failure_ reason.
 */
namespace SeltaVel.FromTheDepths.Planets.Map
{
	public enum OrderOutcome
	{
		Force_Single,
		Force_Multiple,
		Fleet_Single,
		Fleet_Multiple,
		Failure_Fleet_Structure,
		Failure_Forces_Mode,
		Failure_NothingToOrder,
		Failure_Force_Structure,
		Failure_Battle,
		Failure_UsingUiForSomethingElse
	}
}
