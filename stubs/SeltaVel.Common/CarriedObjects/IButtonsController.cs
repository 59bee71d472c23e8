// Replacement for the framework's IButtonsController, written from its callers.

namespace SeltaVel.Common.CarriedObjects
{
	/// <summary>
	/// A block whose buttons are carried objects, and the construct it is on.
	/// </summary>
	public interface IButtonsController
	{
		IMainConstructBlock MainConstruct { get; }
	}
}
