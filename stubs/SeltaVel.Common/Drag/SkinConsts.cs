// Replacement for the framework's SkinConsts, written from its callers.

namespace SeltaVel.Common.Drag
{
	/// <summary>
	/// Settings for working out the drag of a construct's skin.
	/// </summary>
	public static class SkinConsts
	{
		/// <summary>
		/// When set, drag stoppers count only while alive, and blocks dying in place or being
		/// repaired make the drag of their neighbours be worked out again; when clear, only blocks
		/// added or removed do.
		/// </summary>
		public static bool RecalculateDragStopAsBlocksDieAndRepair = false;
	}
}
