/*
 * Minimal IRunningGui that keeps the orchestrator for subclasses and an ending-battle flag; its
 * GUIEntry draws nothing unless overridden.
 */
using SeltaVel.FromTheDepths.Game.Battle;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.Battle
{
	public class RunningGuiBase : IRunningGui
	{
		protected BattleOrchestrator _battleOrchestrator;

		public bool ConsideringEndingBattle { get; set; } = false;

		public RunningGuiBase(BattleOrchestrator BO)
		{
			this._battleOrchestrator = BO;
		}

		public virtual void GUIEntry(bool onMap)
		{
		}
	}
}
