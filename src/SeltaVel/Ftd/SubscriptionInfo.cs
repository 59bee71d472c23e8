using System.Linq;
using SeltaVel.Ftd.Steam;
using SeltaVel.Ftd.Steam.UIs.Routines;
using Steamworks;
using UnityEngine;

namespace SeltaVel.Ftd
{
	/// <summary>
	/// One workshop item as the workshop reported it, with the creator's name and preview picture
	/// once they have been looked up.
	/// </summary>
	public class SubscriptionInfo
	{
		public SubscriptionInfo(SteamUGCDetails_t details)
		{
			SteamInfo = details;
		}

		public SteamUGCDetails_t SteamInfo { get; }

		public string Title => SteamInfo.m_rgchTitle;

		public string Description => SteamInfo.m_rgchDescription;

		/// <summary>
		/// Filled in as the workshop's answer about the creator arrives, so it shows the name once
		/// it is known.
		/// </summary>
		public SteamName CreatorName { get; set; } = new SteamName();

		public Texture2D Texture { get; set; }

		public string WebAddress => "http://steamcommunity.com/sharedfiles/filedetails/?id=" + SteamInfo.m_nPublishedFileId;

		/// <summary>
		/// The preview picture is stored under the data file's name plus "_preview.png".
		/// </summary>
		public string PreviewFileName => SteamInfo.m_pchFileName + "_preview.png";

		/// <summary>
		/// Same test as the workshop type check: an item tagged as a planet or a mod is not a
		/// blueprint; anything else is.
		/// </summary>
		public bool IsBlueprint
		{
			get
			{
				string[] tags = (SteamInfo.m_rgchTags ?? "").Split(',');
				return !tags.Contains(WorkshopTags.PlanetTag) && !tags.Contains(WorkshopTags.ModTag);
			}
		}
	}
}
