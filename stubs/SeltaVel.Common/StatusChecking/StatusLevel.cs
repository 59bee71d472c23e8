// Replacement for the framework's levels of a status report, written from the callers of IStatusUpdate.
namespace SeltaVel.Common.StatusChecking
{
	/// <summary>
	/// How a part was found when it was last checked.
	/// </summary>
	public enum StatusLevel
	{
		Okay,
		Warning,
		Error
	}
}
