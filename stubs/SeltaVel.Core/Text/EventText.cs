// Replacement for the framework's EventText (the title, message and further paragraphs shown when a map event happens), written from its callers.
using System.Collections.Generic;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Core.Text
{
	public class EventText
	{
		public LocalStringScraped Title { get; set; } = new LocalStringScraped();

		public LocalStringScraped Message { get; set; } = new LocalStringScraped();

		public List<HeaderAndParagraph> Paragraphs { get; set; } = new List<HeaderAndParagraph>();

		/// <summary>A copy that shares no text objects with this one.</summary>
		public EventText DeepCopy()
		{
			EventText copy = new EventText
			{
				Title = new LocalStringScraped(Title.ScrapableEnglish),
				Message = new LocalStringScraped(Message.ScrapableEnglish)
			};
			foreach (HeaderAndParagraph paragraph in Paragraphs)
			{
				copy.Paragraphs.Add(new HeaderAndParagraph
				{
					Header = new LocalStringScraped(paragraph.Header.ScrapableEnglish),
					Paragraph = new LocalStringScraped(paragraph.Paragraph.ScrapableEnglish)
				});
			}
			return copy;
		}
	}
}
