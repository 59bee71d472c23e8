namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
	/// <summary>
	/// A command recording parts of a construct that came off after a command that caused the disconnection.
	/// </summary>
	public interface IDisconnectionCommand
	{
	}
}
