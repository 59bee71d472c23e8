/*
 * Builds the leaderboard selection tab: a prompt line, then a table with one toggle per
 * leaderboard in LeaderboardList.Instance. Each toggle passes its board to the LeaderboardSelector
 * focus when clicked. It reads its on/off state back from focus.IsOpen, so the focus, not the
 * toggle, decides which boards count as open.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

public class LeaderboardSelectorTab : SuperScreen<LeaderboardSelector>
{
    public static ILocFile _locFile = Loc.GetFile("SteamClient_Leaderboards_SelectorTab");

    public LeaderboardSelectorTab(ConsoleWindow window, LeaderboardSelector focus) : base(window, focus)
    {
        Name = new Content(_locFile.Get("Section_Selection", "Selection"),
            new ToolTip(_locFile.Get("Section_Selection_Tip", "Pick the leaderboard you want to view")));
    }

    public override void Build()
    {
        var standardSegment = CreateStandardSegment();
        standardSegment.SpaceAbove = 30;

        standardSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_PickALeaderboard", "Pick a leaderboard to see the scores.")));

        var tableSegment = CreateTableSegment(3, 100);
        tableSegment.SpaceAbove = 30;

        // The table is built once from the list as it stands when Build runs.
        foreach (var board in LeaderboardList.Instance.Leaderboards)
        {
            var name = $"{board.LeaderboardName}";
            var tip = $"{board.LeaderboardDescription}";
            // The click delegate ignores the toggle's bool and always calls Clicked, leaving
            // open/closed bookkeeping to the focus; name and tip are per-iteration locals, so each
            // lambda keeps its own board's text.
            tableSegment.AddInterpretter(new SubjectiveToggle<LeaderboardInfo>(board, M.m<LeaderboardInfo>(I => name),
                M.m<LeaderboardInfo>(new ToolTip(tip)),
                delegate(LeaderboardInfo I, bool b) { _focus.Clicked(I); },
                null,
                I => _focus.IsOpen(I)));
        }
    }
}
