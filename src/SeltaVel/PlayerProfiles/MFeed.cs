using System.Collections.Generic;
using SeltaVel.Core.DeveloperFeed;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// The player's own marks on developer feed items and bug reports, kept by title so that an
	/// item marked read or hidden stays so each time the feed is loaded.
	/// </summary>
	public class MFeed : ProfileModule<MFeed.InternalData>
	{
		/// <summary>
		/// Adds the stored marks of each bug report to its state.
		/// </summary>
		public void TagData(List<Bug> bugs)
		{
			foreach (Bug bug in bugs)
			{
				bug.State |= GetState(bug.Title);
			}
		}

		/// <summary>
		/// Adds the stored marks of each feed item to its state.
		/// </summary>
		public void TagData(List<FeedItem> items)
		{
			foreach (FeedItem item in items)
			{
				item.State |= GetState(item.Heading);
			}
		}

		private ItemState GetState(string key)
		{
			ItemState state;
			if (key != null && Internal.States.TryGetValue(key, out state))
			{
				return state;
			}
			return ItemState.Normal;
		}

		protected override string FilenameAndExtension => "profile.feed";

		public class InternalData
		{
			public Dictionary<string, ItemState> States = new Dictionary<string, ItemState>();
		}
	}
}
