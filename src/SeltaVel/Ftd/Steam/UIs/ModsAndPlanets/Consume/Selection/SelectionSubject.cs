/*
 * Remembers which workshop subscription the player picked from a list and opens a detail window
 * for it. Subclasses supply the asset type, the mine-only filter, the retriever that fills the
 * list, and the window that LaunchUi opens.
 */
using SeltaVel.Core.UnityCallbacks;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection.Specific;
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.SpecificManage;
using SeltaVel.Ftd.Steam.UIs.Routines.PlanetsAndMods;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection
{
	public abstract class SelectionSubject
	{
		protected ISubscription _selected;

		public IRetriever Retreiver;
		public abstract string AssetType { get; }
		public abstract bool MineOnly { get; }

		protected abstract void LaunchUi(ISubscription selected);

		public abstract void BrowseForContent();

		public void Selected(ISubscription subscription)
		{
			// The choice is stored before LaunchUi runs, so IsSelected already reports the new
			// pick.
			this._selected = subscription;
			this.LaunchUi(this._selected);
		}

		public bool IsSelected(ISubscription subscription)
		{
			return this._selected == subscription;
		}
	}
}
