// Replacement for the framework's PopupEvent (a pop-up showing the text of a map event until it is closed), written from its callers.
using SeltaVel.Core.Text;

namespace SeltaVel.Ui.Special.PopUps
{
	public class PopupEvent : PopupAbstract
	{
		public readonly EventText Text;

		public PopupEvent(EventText text) : base(text.Title.ScrapableEnglish)
		{
			Text = text;
		}
	}
}
