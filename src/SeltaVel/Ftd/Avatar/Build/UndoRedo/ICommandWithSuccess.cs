/*
 * An ICommand that also exposes a read-only Success flag.
 */
namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
	public interface ICommandWithSuccess : ICommand
	{
		bool Success { get; }
	}
}
