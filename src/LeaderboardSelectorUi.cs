/*
 * Creates the leaderboard viewer window for a LeaderboardSelector, with the selection tab as its
 * only tab and with the text prompt and store-for-later button hidden.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;

public class LeaderboardSelectorUi : ConsoleUi<LeaderboardSelector>
{
    public static ILocFile _locFile = Loc.GetFile("SteamClient_Leaderboards_SelectorUI");

    public LeaderboardSelectorUi(LeaderboardSelector focus) : base(focus)
    {
        // Registers this UI on the selector so the selector can reach back to it.
        focus.UI = this;
    }

    protected override ConsoleWindow BuildInterface(string suggestedName = "")
    {
        var window = NewWindow(0, _locFile.Get("WindowTitle", "Leaderboard viewer"), WindowSizing.GetCentralLarge());
        window.DisplayTextPrompt = false;
        window.DisplayStoreForLaterButton = false;
        window.SetMultipleTabs(new LeaderboardSelectorTab(window, _focus));

        return window;
    }
}
