// Replacement for the framework's IVisibilityFlags, written from its callers.

namespace SeltaVel.Common.Controls.Uis
{
	/// <summary>
	/// Which optional groups of vehicle controls a construct shows to its driver.
	/// </summary>
	public interface IVisibilityFlags
	{
		bool ShowStrafeAndHover { get; }

		bool ShowMiscAxis { get; }

		bool ShowExtraDrives { get; }

		bool ShowCustomAxis { get; }
	}
}
