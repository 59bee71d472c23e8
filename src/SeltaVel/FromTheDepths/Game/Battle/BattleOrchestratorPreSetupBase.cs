/*
 * Generic base for the pre-battle selection. It keeps a cached list of our usable fleets and the
 * current BattleSelection of enemy targets. Subclasses decide how the list is filled, what
 * distance rule allows a click, and how a battle is started. IsFleetOkayToClick, FleetClicked and
 * DoWeHaveBattleOptions all read the list as last filled by ContinualUpdate.
 */
using System;
using System.Collections.Generic;

namespace SeltaVel.FromTheDepths.Game.Battle
{
	public abstract class BattleOrchestratorPreSetupBase<T>
	{
		/// <summary>
		/// Static and writable, so changing it affects every instance and every subclass at once.
		/// </summary>
		public static float MaxDistanceBetweenEngagingFleets = 5000f;

		public BattleSelection<T> BattleSelection = new BattleSelection<T>();

		/// <summary>
		/// Reused every update, because subclasses refill it in place rather than replacing it.
		/// </summary>
		private List<T> _ourFleetList = new List<T>(32);

		protected abstract void BeginBattle(List<T> ourSelectedFleetsAtTheTime, List<T> enemyFleets);

		protected abstract void GetOurFleetList(List<T> ourFleetList);

		protected abstract bool IsFleetOkayToClickInternal(T fleet, List<T> oursToCompareto);

		protected BattleOrchestratorPreSetupBase()
		{
		}

		public void ContinualUpdate()
		{
			this.GetOurFleetList(this._ourFleetList);
			if (this.BattleSelection.BattleShouldBegin)
			{
				this.BeginBattle(this.BattleSelection.OurSelectedFleetsAtTheTime, this.BattleSelection.Fleets);
				// A fresh selection replaces the finished one, so the same battle is not begun
				// again on the next update.
				this.BattleSelection = new BattleSelection<T>();
			}
		}

		public OkayToClick IsFleetOkayToClick(T fleet)
		{
			// The click check comes first. An already-selected fleet that falls out of range, or
			// is left with no fleets of ours at all, can then only be cancelled.
			if (this._ourFleetList.Count > 0 && this.IsFleetOkayToClickInternal(fleet, this._ourFleetList))
			{
				return OkayToClick.ShowTimerAndAllowClick;
			}
			if (this.BattleSelection.Fleets.Contains(fleet))
			{
				return OkayToClick.ShowTimerAndAllowCancel;
			}
			return OkayToClick.None;
		}

		public void FleetClicked(T fleet, OkayToClick clickType)
		{
			this.BattleSelection.FleetClicked(fleet, this._ourFleetList, clickType);
		}

		public bool DoWeHaveBattleOptions()
		{
			return this._ourFleetList.Count > 0 || this.BattleSelection.Fleets.Count > 0;
		}
	}
}
