// Replacement for the framework's ChangeEffect, written from its callers.

namespace SeltaVel.Common.ChangeEvents
{
	/// <summary>
	/// What a listener did about a change it was told of.
	/// </summary>
	public enum ChangeEffect
	{
		None,
		Ignored,
		none = None
	}
}
