/*
 * Opens the Steam Community page of a Workshop item, with its ID appended to the address.
 */
using SeltaVel.Core.UnityCallbacks;
using Steamworks;

namespace SeltaVel.Ftd.Steam;

public static class SteamHelp
{
	public static void ViewOnWorkshop(PublishedFileId_t publishedFileId)
	{
		OpenUrl.Open("http://steamcommunity.com/sharedfiles/filedetails/?id=" + publishedFileId);
	}
}
