// Replacement for the framework's Feed (the developer feed: a headline message and its news items), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.DeveloperFeed
{
	public class Feed
	{
		public bool Display;

		public string Title;

		public string Author;

		public DateTime Date;

		public string Summary;

		public List<FeedItem> Items = new List<FeedItem>();
	}
}
