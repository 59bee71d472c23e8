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

		/// <summary>
		/// Whether there is any text to gather for translation.
		/// </summary>
		public bool WorthScraping
		{
			get { return !string.IsNullOrWhiteSpace(ScrapableEnglish); }
		}

		public static implicit operator string(LocalStringScraped text)
		{
			return text == null ? null : text.ScrapableEnglish;
		}

		public override string ToString()
		{
			return ScrapableEnglish;
		}
	}
}
