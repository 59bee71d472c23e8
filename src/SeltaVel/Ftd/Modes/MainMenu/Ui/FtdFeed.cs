/*
 * Filters developer feed data after it loads: bugs outside the running game version are hidden,
 * expired feed items are marked read, and items meant for later versions are hidden.
 */
using SeltaVel.Core;
using SeltaVel.Core.DeveloperFeed;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	public class FtdFeed : DeveloperFeed
	{
		protected override void OnLoadOfBugs(Bugs bugs)
		{
			MFeed module = ProfileManager.Instance.GetModule<MFeed>();
			module.TagData(bugs.BugList);
			foreach (Bug bug in bugs.BugList)
			{
				// Hides a bug already fixed at or before the running version, or one created after
				// it. Flags are OR'd in, so existing state bits are kept.
				if (bug.VersionFixed.CompareTo(Constants.Get.Game.GetAsVObject()) <= 0)
				{
					bug.State |= ItemState.Hide;
				}
				else if (bug.VersionCreated.CompareTo(Constants.Get.Game.GetAsVObject()) > 0)
				{
					bug.State |= ItemState.Hide;
				}
			}
		}

		protected override void OnLoadOfFeed(Feed theFeed)
		{
			MFeed module = ProfileManager.Instance.GetModule<MFeed>();
			module.TagData(theFeed.Items);
			foreach (FeedItem feedItem in theFeed.Items)
			{
				// Expired items are only marked read; the version check is skipped for them.
				if (feedItem.ExpiryTime < System.DateTime.Now)
				{
					feedItem.State |= ItemState.Read;
				}
				else if (feedItem.DisplayAtAndAboveThisVersion.CompareTo(Constants.Get.Game.GetAsVObject()) > 0)
				{
					feedItem.State |= ItemState.Hide;
				}
			}
		}
	}
}
