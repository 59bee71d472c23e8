/*
 * Four states for an undo or redo request; Blocked is value 0 and so the default.
 */
namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
	public enum UndoRedoRequestStatus
	{
		Blocked,
		Releasing,
		Unblocked,
		ReachedEnd
	}
}
