// Replacement for the framework's AdditionalAbsract (an additional AI routine run every update), written from its callers.
using SeltaVel.Core.Timing;

namespace SeltaVel.Ai.Modules
{
	/// <summary>
	/// An AI routine run every update beside the behaviour and manoeuvre.
	/// </summary>
	public abstract class AdditionalAbsract : AiBaseAbstract
	{
		public abstract void Run(ISectorTimeStep dt);
	}
}
