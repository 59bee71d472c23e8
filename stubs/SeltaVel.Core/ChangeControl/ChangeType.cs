// Replacement for the framework's ChangeType (the kind of a change-log entry), written from its callers.
namespace SeltaVel.Core.ChangeControl
{
	/// <summary>
	/// The kind of a change-log entry. The release notes use several spellings for the same kind;
	/// each spelling is an alias of one of Added, Changed, Fixed and Removed, so that notes group together.
	/// </summary>
	public enum ChangeType
	{
		Added,
		Changed,
		Fixed,
		Removed,

		AddNewFeature = Added,
		Feature = Added,
		New = Added,
		NewContent = Added,
		NewSmall = Added,
		N = Added,
		add = Added,
		Add = Added,

		Improved = Changed,
		Improvement = Changed,
		Advancement = Changed,
		AlterExisting = Changed,
		Change = Changed,
		change = Changed,
		Tweak = Changed,
		Patch = Changed,
		Break = Changed,
		I = Changed,
		M = Changed,
		improv = Changed,
		Green = Changed,

		Fix = Fixed,
		FixBugs = Fixed,
		BugFix = Fixed,
		Bugfix = Fixed,
		bugfix = Fixed,
		Bugs = Fixed,
		bug = Fixed,
		X = Fixed,

		RemoveFeature = Removed,
		RemovedContent = Removed,
		remove = Removed,
		Removal = Removed
	}
}
