namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
	/// <summary>
	/// A command whose removal of blocks can cut parts of a construct off, so disconnection commands that follow it belong to it.
	/// </summary>
	public interface ICauseOfDisconnection
	{
	}
}
