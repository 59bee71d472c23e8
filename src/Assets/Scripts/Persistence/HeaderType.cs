/*
 * Distinguishes the two header formats, old and new, that a loaded state may carry.
 */
namespace Assets.Scripts.Persistence
{
	public enum HeaderType
	{
		OldEs2DesignDotState,
		NewJsonHeaderDotState
	}
}
