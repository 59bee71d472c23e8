// Replacement for the framework's IStatusUpdate, written from its callers.

namespace SeltaVel.Common.StatusChecking
{
	/// <summary>
	/// What a block reports its state to when it is checked.
	/// </summary>
	public interface IStatusUpdate
	{
		bool IsBuildMode { get; }
		void FlagOkay(IFlagState part);
		void FlagWarning(IFlagState part, string message);
		void FlagError(IFlagState part, string message);
	}
}
