// Replacement for the framework's FeedItem (one piece of news in the developer feed), written from its callers.
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Core.DeveloperFeed
{
	public class FeedItem
	{
		public string Heading;

		public string Content;

		public string UrlLink;

		/// <summary>After this time the item counts as read.</summary>
		public DateTime ExpiryTime = DateTime.MaxValue;

		/// <summary>The item is shown only from this game version on.</summary>
		public V DisplayAtAndAboveThisVersion;

		public ItemState State;

		public bool HasUrl => !string.IsNullOrEmpty(UrlLink);
	}
}
