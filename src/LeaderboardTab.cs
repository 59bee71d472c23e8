/*
 * Shows one leaderboard as a tab: a description line, a status line, and a rank/name/score table.
 * LeaderboardTabSubject holds the board and tracks its download state. The two prologue lines are
 * text getters over the focus, but the table rows are fixed strings made during Build.
 * LateUpdateWhenActive therefore rebuilds the screen whenever the subject reports a download state
 * change, so the table appears once the download reaches Ready. The tab hides itself when the
 * subject has no board or downloader.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class LeaderboardTab : SuperScreen<LeaderboardTabSubject>
{
    public static ILocFile _locFile = Loc.GetFile("SteamClient_LeaderboardsTab");

    /// <summary>
    /// Chooses the tab caption style: Abbreviated, Full, or any other value, which falls through to
    /// a generic "Leaderboard" caption.
    /// </summary>
    private HeadingType _fullHeading;

    public LeaderboardTab(ConsoleWindow window, LeaderboardTabSubject focus, HeadingType fullHeading = HeadingType.Abbreviated) :
        base(window, focus)
    {
        // Without Steam this only logs an error; construction still completes.
        if (!SteamWrapper.Initialized)
            AdvLogger.LogError("Should not be constructing LeaderboardTab if not on Steam",
                LogOptions.Popup | LogOptions.StackTrace | LogOptions._AlertDevInGame);
        _fullHeading = fullHeading;
    }

    /// <summary>
    /// Hidden unless both a board and its downloader exist, so the "No leaderboard" caption below
    /// is normally never shown.
    /// </summary>
    public override bool Visible => _focus.HasBoard;

    public override Content Name
    {
        get
        {
            if (_focus.HasBoard)
            {
                // Abbreviated uses the board's short name as caption; for example, a board with
                // Abbrev "M3" gets a tab labelled "M3", with the description in the tooltip.
                if (_fullHeading == HeadingType.Abbreviated)
                    return new Content(_focus.Board.Abbrev, new ToolTip(
                        _locFile.Format("Tab_ScoresInThisLeaderboardAbbrev", "View the scores in this leaderboard ({0})", _focus.Board.LeaderboardDescription)));

                if (_fullHeading == HeadingType.Full)
                    return new Content(
                        _locFile.Format("Tab_ScoresInThisLeaderboardAbbrev_Tip", "Leaderboard for {0}", _focus.Board.LeaderboardName),
                        new ToolTip(_locFile.Format("Tab_ScoresInThisLeaderboard", "View the scores in this leaderboard ({0})", _focus.Board.LeaderboardDescription)));

                return new Content(_locFile.Get("Tab_Leaderboard", "Leaderboard"),
                    new ToolTip(_locFile.Get("Tab_Leaderboard_Tip", "View the scores in this leaderboard for this mission")));
            }

            return new Content(_locFile.Get("Tab_NoLeaderboard", "No leaderboard"),
                new ToolTip(_locFile.Get("Tab_NoLeaderboard_Tip", "This tab should not be displayed")));
        }
    }

    public LeaderboardInfo Board => _focus.Board;

    public override void LateUpdateWhenActive()
    {
        base.LateUpdateWhenActive();
        // NeedsRefresh returns true only once per state change, so a Working to Ready transition
        // causes exactly one rebuild rather than a rebuild every frame.
        if (_focus.NeedsRefresh())
            RebuildScreenOnly();
    }

    public override void Build()
    {
        var prologue = CreateStandardSegment();

        // A null description shows as an empty string instead of null.
        var boardDisplay = prologue.AddInterpretter(SubjectiveDisplay<LeaderboardTabSubject>.Quick(_focus,
            M.m<LeaderboardTabSubject>(I =>
            {
                if (I.HasBoard)
                    return I.Board.LeaderboardDescription ?? "";

                return _locFile.Get("Return_IsNoLeaderboard", "There is no leaderboard");
            })));

        // The status checks run in order: no board, then Failed, then Working, then an empty score
        // list, then whether the player has a ranking. Any other downloader state reaches the
        // score-count checks.
        var status = prologue.AddInterpretter(SubjectiveDisplay<LeaderboardTabSubject>.Quick(_focus,
            M.m<LeaderboardTabSubject>(I =>
            {
                if (!I.HasBoard)
                    return "-";


                switch (I.Board.LeaderboardDownloader.State)
                {
                    case LeaderBoardEntryGetter.eState.Failed:
                        return _locFile.Get("Return_LeaderboardDownloadHasFailed",
                            "Leaderboard download has failed. Are you connected to Steam?");
                    case LeaderBoardEntryGetter.eState.Working:
                        return _locFile.Get("Return_LeaderboardDownloadPending",
                            "Leaderboard download pending. Please wait.");
                }

                // With zero downloaded scores, the "be the first" message replaces any entry
                // count.
                if (I.Board.LeaderboardDownloader.Scores.Scores.Count == 0)
                    return _locFile.Get("Return_First",
                        "No one has completed this mission yet! Be the first!");

                var playerRanking = I.Board.LeaderboardDownloader.GetPlayerRanking();

                // A ranking of 0 or more means the player has a score on this board; a negative
                // value means they have none. The total comes from EntryCount, not from the
                // downloaded Scores list, so the two can differ.
                if (playerRanking >= 0)
                    return string.Format(
                        _locFile.Get("Return_TotalEntriesBeTheFirst",
                            "There are a total of {0} entries in this leaderboard and you have a rank of {1}"),
                        I.Board.LeaderboardDownloader.EntryCount, playerRanking);

                return string.Format(
                    _locFile.Get("Return_TotalEntriesNotYetRegistered",
                        "There are a total of {0} entries in this leaderboard and you have not yet registered a score."),
                    I.Board.LeaderboardDownloader.EntryCount);
            })));

        // Rows are added only when the download is Ready with at least one score; any other case
        // shows just the two status lines until a state change triggers a rebuild.
        if (_focus.HasBoard)
        {
            if (_focus.Board.LeaderboardDownloader.State == LeaderBoardEntryGetter.eState.Ready)
            {
                var count = _focus.Board.LeaderboardDownloader.Scores.Scores.Count;
                if (count > 0)
                {
                    // The table is sized to the number of downloaded scores, with three columns.
                    ScreenSegmentTable table = CreateTableSegment(3, count);
                    table.SetColumnHeadings(_locFile.Get("String_Rank", "Rank"), _locFile.Get("String_Name", "Name"), _locFile.Get("String_Score", "Score"));

                    foreach (var item in _focus.Board.LeaderboardDownloader.Scores.Scores)
                    {
                        // Three cells are added per entry, in the same order as the headings, so
                        // each score fills rank, name and score; the name gets a leading space.
                        var interpretterA = table.AddInterpretter(StringDisplay.Quick($"{item.Ranking}"));
                        interpretterA.Justify = TextAnchor.MiddleLeft;
                        var interpretterB = table.AddInterpretter(StringDisplay.Quick($" {item.GetName()}"));
                        interpretterB.Justify = TextAnchor.MiddleCenter;
                        var interpretterC = table.AddInterpretter(StringDisplay.Quick($"{item.Score}"));
                        interpretterC.Justify = TextAnchor.MiddleRight;
                    }
                }
            }
        }
    }
}
