using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.FromTheDepths.Multiplayer;

namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
	/// <summary>
	/// The game's supply groups, built from the live forces. Only the server or a single-player
	/// game works them out; a multiplayer server then sends each redistribution to the clients,
	/// whose groups are rebuilt from those packets.
	/// </summary>
	public class SupplyGroupProcessingFtdSingleton
	{
		private static SupplyGroupProcessingFtdSingleton _instance;

		private readonly ISupplyGroupProcessingModule _module = new SupplyGroupProcessingModule();

		public static SupplyGroupProcessingFtdSingleton Instance
		{
			get
			{
				return _instance ?? (_instance = new SupplyGroupProcessingFtdSingleton());
			}
		}

		private SupplyGroupProcessingFtdSingleton()
		{
			TestTearDown.RegisterForSingletonTeardown(TeardownPhase.Two, TearDown);
			GameEvents.SceneChange.RegWithEvent(_module.Reset, false);
		}

		private void TearDown()
		{
			GameEvents.SceneChange.UnregWithEvent(_module.Reset);
			_instance = null;
		}

		public SupplyGroupManager SupplyGroups => _module.SupplyGroups;

		public void CreateSupplyGroups()
		{
			if (Net.IsClient)
			{
				return;
			}
			var forces = ForceManager.Instance.forces.ToList();
			_module.CreateSupplyGroups(forces.Select(f => f.FactionId).Distinct().ToList(), forces);
		}

		public void RedistributeResourceForSupplyGroups()
		{
			if (Net.IsClient)
			{
				return;
			}
			_module.RedistributeResourceForSupplyGroups();
			if (Net.IsServer)
			{
				MultiplayerManager.Instance.SynchMaintainer.ServerSide.TransactionsMade(_module.SupplyGroups);
			}
		}
	}
}
