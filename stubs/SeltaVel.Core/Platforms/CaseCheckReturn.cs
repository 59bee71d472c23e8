// Replacement for the framework's CaseCheckReturn (what a check of a path's letter case found), written from its callers.
namespace SeltaVel.Core.Platforms
{
	public enum CaseCheckReturn
	{
		/// <summary>The path exists written exactly so.</summary>
		Exact,

		/// <summary>The path exists, but with letters in another case.</summary>
		CaseDiffers,

		/// <summary>Nothing is there under any case.</summary>
		Missing
	}
}
