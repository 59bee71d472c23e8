/*
 * Contract for a Steam Workshop item that gives its title, description, ownership, kind, Steam UGC
 * details and title with author.
 */
using Steamworks;

namespace SeltaVel.Core.UserInterfaces
{
	public interface ISubscription
	{
		string Title { get; set; }

		string Description { get; set; }

		bool Mine { get; }

		bool IsPlanetOrMod { get; }

		SteamUGCDetails_t SteamInfo { get; }

		string TitleAndAuthor { get; }
	}
}
