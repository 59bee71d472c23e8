/*
 * Declares what battle code can ask of a force in a battle, on top of the deleted flag, faction id
 * and universal position it inherits. Spawn order, battle info and state can be set; identity,
 * size, position, display data, drones and owning fleet are read-only.
 */
using SeltaVel.Core.ConstructSpecialInfo;
namespace SeltaVel.FromTheDepths.Game.Battle
{
	public interface IBattleForce : ICommonForce
	{
		int BattleSpawnOrder { get; set; }

		BattleInfo BattleInfo { get; set; }

		enumForceState State { get; set; }

		void ReadyCachedDesign();

		SeltaVel.Core.Id.ObjectId Id { get; }

		float BattleSizeMetric { get; }

		bool IsSupressed { get; }

		UnityEngine.Vector3 GetGamePositionOfForce();

		SeltaVel.Ui.Tips.ProTip GetToolTip();

		System.Collections.Generic.IEnumerable<IBattleForce> DroneBattleForces { get; }

		/// <summary>
		/// The false default is fixed from this declaration only for calls made through the
		/// interface type; calls through an implementing class use that class's own default.
		/// </summary>
		string GetNameWithStatusColored(bool showState = false);

		IBattleFleet BattleFleet { get; }

		bool IsDrone { get; }

		SeltaVel.Core.Drawing.Circ Circle { get; }

		void PullIfAiControlled();

		void ResetPositionAfterBattle();

		void BattleCausedScrap();

		ConstructableSpecialInfo ZENLELIX { get; }

		IForceSource Source { get; }
	}
}
