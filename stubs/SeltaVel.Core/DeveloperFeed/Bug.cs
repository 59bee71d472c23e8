// Replacement for the framework's Bug (a known bug reported in the developer feed), written from its callers.
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Core.DeveloperFeed
{
	public class Bug
	{
		public string Title;

		public string Description;

		public string ToolTip;

		public string UrlLink;

		/// <summary>The version the bug appeared in.</summary>
		public V VersionCreated;

		/// <summary>The version the bug is fixed in; null while it is not fixed.</summary>
		public V VersionFixed;

		public ItemState State;

		public bool HasUrl => !string.IsNullOrEmpty(UrlLink);

		public bool IsFixedYet => VersionFixed != null;
	}
}
