// Replacement for the framework's IBehaviour, written from its callers.
using System.Text;

namespace SeltaVel.Ai.Modules.Behaviour
{
	/// <summary>
	/// An AI routine that decides where to go; Messenger holds what it last said it was doing.
	/// </summary>
	public interface IBehaviour
	{
		StringBuilder Messenger { get; }
	}
}
