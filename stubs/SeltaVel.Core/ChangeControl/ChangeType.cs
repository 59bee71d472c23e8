// Replacement for the framework's ChangeType (the kind of a change: of a change-log entry, or of a change to a construct's blocks), written from its callers.
using System;

namespace SeltaVel.Core.ChangeControl
{
	/// <summary>
	/// The kind of a change, as flags. The release notes use several spellings for the same kind;
	/// each spelling is an alias of one of Added, Changed, Fixed and Removed, so that notes group together.
	/// Changes to a construct's blocks are told to listeners with these and the further flags below, which
	/// listeners test with a bitwise and.
	/// </summary>
	[Flags]
	public enum ChangeType
	{
		Added = 1,
		Changed = 2,
		Fixed = 4,
		Removed = 8,

		/// <summary>A block was placed by building.</summary>
		buildingGui = 16,

		/// <summary>A block was lost (not removed by the player).</summary>
		childRemove = 32,

		/// <summary>A block's state changed.</summary>
		stateChanged = 64,

		AddConnection = 128,
		LoseConnection = 256,
		AddedBlock = 512,
		RemovedBlock = 1024,

		/// <summary>A change to a construct (such as a sub-construct joining) that leaves its blocks as they were.</summary>
		leavesUnchanged = 2048,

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
