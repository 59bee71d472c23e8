/*
 * Lists the focus subject's subscriptions as toggles, with a Refresh button below and, outside
 * mine-only mode, a Browse button. The list is redrawn every half second from whatever the
 * retriever holds, so results arriving from Steam appear without any click. Clicking a toggle
 * calls the subject's Selected, and the toggle's on state is read back through IsSelected.
 */
using System;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection
{
	public class SelectionTab : SuperScreen<SelectionSubject>
	{
		public static ILocFile _locFile = Loc.GetFile("Modding_Consume_SelectionTab");

		private RealTime _timer = new RealTime();
		
		public SelectionTab(ConsoleWindow window, SelectionSubject focus) : base(window, focus)
		{
		}

		/// <summary>
		/// RebuildScreenOnly runs only after more than 0.5 seconds of real time have passed, and
		/// the timer is reset before each rebuild.
		/// </summary>
		public override void LateUpdateWhenActive()
		{
			if (this._timer.Since > 0.5f)
			{
				this._timer.Now();
				this.RebuildScreenOnly();
			}
		}

		/// <summary>
		/// When this screen comes back to the top of the stack, mine-only lists are requested again
		/// so the player's own uploads are re-read.
		/// </summary>
		public override void OnRisenOutOfStack()
		{
			if (this._focus.MineOnly)
			{
				this._focus.Retreiver.Refresh();
			}
		}

		public override Action OnSelectTab
		{
			get
			{
				return delegate
				{
					// Selecting the tab re-requests only mine-only lists, and it skips the request
					// while an earlier one is still running.
					if (this._focus.MineOnly)
					{
						if (!this._focus.Retreiver.StillBusy)
						{
							this._focus.Retreiver.Refresh();
						}
					}
				};
			}
		}

		public override void Build()
		{
			ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(2, 100);
			bool anyListed = false;
			foreach (ISubscription subscription in this._focus.Retreiver.Subscriptions)
			{
				// Null entries and items that are neither a planet nor a mod are skipped, and so
				// are items the player does not own in mine-only mode. Example: with MineOnly true
				// and the entries null, another player's mod and the player's own mod, only one
				// toggle is listed.
				if (subscription != null)
				{
					if (subscription.IsPlanetOrMod)
					{
						if (!this._focus.MineOnly || subscription.Mine)
						{
							anyListed = true;
							screenSegmentTable.AddInterpretter<SubjectiveToggle<ISubscription>>(new SubjectiveToggle<ISubscription>(subscription, M.m<ISubscription>((ISubscription I) => I.TitleAndAuthor), M.m<ISubscription>(delegate(ISubscription I)
							{
								ProTip proTip = new ProTip();
								proTip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(600, I.Description), Position.Middle);
								return proTip;
							}), delegate(ISubscription I, bool b)
							{
								this._focus.Selected(I);
							}, null, (ISubscription I) => this._focus.IsSelected(I), Array.Empty<string>()));
						}
					}
				}
			}
			// Shown whenever the filter left nothing, which covers both a reply that is still
			// pending and an empty one.
			if (!anyListed)
			{
				base.CreateStandardSegment(0).AddInterpretter<StringDisplay>(StringDisplay.Quick(SelectionTab._locFile.Get("Display_ReturnSearchResults", "Waiting for Steam to return search results, or no matching items were found", true)));
			}
			base.CreateSpace(0);
			ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = base.CreateStandardHorizontalSegment();
			screenSegmentStandardHorizontal.SpaceBelow = 30f;
			screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButton<SelectionSubject>>(SubjectiveButton<SelectionSubject>.Quick(this._focus, SelectionTab._locFile.Get("Button_Refresh", "Refresh", true), new ToolTip(SelectionTab._locFile.Get("Button_Refresh_Tip", "Request matching workshop items again", true), 200f), delegate(SelectionSubject I)
			{
				I.Retreiver.Refresh();
			}));
			if (!this._focus.MineOnly)
			{
				screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButton<SelectionSubject>>(SubjectiveButton<SelectionSubject>.Quick(this._focus, SelectionTab._locFile.Get("Button_Browse", "Browse", true), new ToolTip(SelectionTab._locFile.Get("Button_Browse_Tip", "Browse the Steam workshop for content of this type", true), 200f), delegate(SelectionSubject I)
				{
					I.BrowseForContent();
				}));
			}
		}
	}
}
