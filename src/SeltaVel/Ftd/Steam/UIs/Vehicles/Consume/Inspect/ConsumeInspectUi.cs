/*
 * Opens the inspect window for one subscription. The title is the item's title followed by the
 * creator name in italic brackets. The text prompt and the store-for-later button are hidden, and
 * ConsumeInspectTab is its only tab.
 */
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.Inspect
{
    public class ConsumeInspectUi : ConsoleUi<ConsumeInspectSubject>
    {
        public ConsumeInspectUi(ConsumeInspectSubject focus) : base(focus) { }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var display = NewWindow(0, string.Format( "{0} <i>[{1}]</i>" , _focus.Subscription.Title , _focus.Subscription.CreatorName), WindowSizing.GetRhs());
            display.DisplayTextPrompt = false;
            display.DisplayStoreForLaterButton = false;
            display.SetMultipleTabs(new SuperScreen[]
            {
                new ConsumeInspectTab(display, _focus)
            });
            return display;
        }
    }
}
