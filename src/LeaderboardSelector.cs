/*
 * Keeps one LeaderboardTab per leaderboard inside the first console window of its UI. Constructing
 * a selector asks LeaderboardList to start any downloads it still needs. Clicked switches to the
 * board's existing tab, or creates one and registers, shows and builds it. UI must be set before
 * Clicked runs, because Window reads UI.Windows[0].
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ui.Consoles;

public class LeaderboardSelector
{
	public LeaderboardSelectorUi UI { get; set; }

	private ConsoleWindow Window
	{
		get
		{
			return this.UI.Windows[0];
		}
	}

	private List<LeaderboardTab> Tabs = new List<LeaderboardTab>();

	public LeaderboardSelector()
	{
		LeaderboardList.Instance.RequestAllThatWeHaveNotGot();
	}

	public void Clicked(LeaderboardInfo leaderboardInfo)
	{
		// Boards are matched by reference to the LeaderboardInfo, not by identifier.
		LeaderboardTab leaderboardTab = this.Tabs.FirstOrDefault((LeaderboardTab t) => t.Board == leaderboardInfo);
		if (leaderboardTab != null)
		{
			this.Window.Screen = leaderboardTab;
			return;
		}
		// A new tab is registered with the window and made current before Build fills it.
		LeaderboardTab newTab = new LeaderboardTab(this.Window, new LeaderboardTabSubject(leaderboardInfo), HeadingType.Abbreviated);
		this.Tabs.Add(newTab);
		this.Window.EnsureThisScreen(newTab);
		this.Window.Screen = newTab;
		newTab.Build();
	}

	public bool IsOpen(LeaderboardInfo leaderboardInfo)
	{
		LeaderboardTab leaderboardTab = this.Tabs.FirstOrDefault((LeaderboardTab t) => t.Board == leaderboardInfo);
		return leaderboardTab != null;
	}
}
