// Replacement for the framework's DeveloperFeed (news and known bugs from the developers, handed to the game to filter and show), written from its callers and subclasses.
using Newtonsoft.Json;

namespace SeltaVel.Core.DeveloperFeed
{
	/// <summary>
	/// The feed is fetched over the network; there is no network here, so nothing arrives unless text is handed in.
	/// What arrives is filtered by the subclass and then left in TheBugs and TheFeed for the menu to take.
	/// </summary>
	public abstract class DeveloperFeed
	{
		public Bugs TheBugs { get; set; }

		public Feed TheFeed { get; set; }

		protected abstract void OnLoadOfBugs(Bugs bugs);

		protected abstract void OnLoadOfFeed(Feed theFeed);

		/// <summary>Reads the bug list from its JSON text.</summary>
		public void LoadBugs(string json)
		{
			Bugs bugs = JsonConvert.DeserializeObject<Bugs>(json);
			if (bugs == null)
			{
				return;
			}
			OnLoadOfBugs(bugs);
			TheBugs = bugs;
		}

		/// <summary>Reads the feed from its JSON text.</summary>
		public void LoadFeed(string json)
		{
			Feed feed = JsonConvert.DeserializeObject<Feed>(json);
			if (feed == null)
			{
				return;
			}
			OnLoadOfFeed(feed);
			TheFeed = feed;
		}
	}
}
