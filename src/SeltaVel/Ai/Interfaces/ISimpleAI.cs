namespace SeltaVel.Ai.Interfaces
{
	/// <summary>
	/// A preset AI card that provides one behaviour and one manoeuvre of its own; the AI master
	/// keeps a list of the ones attached to it.
	/// </summary>
	public interface ISimpleAI
	{
	}
}
