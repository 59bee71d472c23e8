// Replacement for the framework's LocalStringScraped, written from its callers.
namespace SeltaVel.Localisation.Widgets
{
	/// <summary>
	/// A piece of text that a player or map writer typed in English, kept so it can be gathered for
	/// translation. ToString gives the English text.
	/// </summary>
	public class LocalStringScraped
	{
		public LocalStringScraped()
		{
			ScrapableEnglish = "";
		}

		public LocalStringScraped(string english)
		{
			ScrapableEnglish = english;
		}

		public string ScrapableEnglish { get; set; }

		public override string ToString()
		{
			return ScrapableEnglish;
		}
	}
}
