/*
 * Gathers several game-side services: a design-name check, a campaign GUI overlay, a lazily built
 * registry of position-keyed object storages, and an out-of-play repair system. On the host,
 * OutOfPlayRepairManager runs on a timed event, lets each repairer spend nearby faction resources
 * through a new ForceRepairer per force, and records every repair in RepairHistory. A server then
 * packs that history into int triples and sends it, and clients replay it as forced one-block
 * repairs. The rest measures a mesh's reflected return over a grid of angles and supplies
 * resource-level arithmetic and packet transfer helpers.
 */
using SeltaVel.Core.Id;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using System;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Help;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Core.Logger;
using SeltaVel.Core;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Ftd.Game.OutOfPlayRepairs;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using System.Collections.Generic;
using SeltaVel.Core.Game;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.Displayer.Types;
using System.Linq;
using UnityEngine;
using Input = UnityEngine.Input;
using Object = UnityEngine.Object;
using Random = System.Random;
using SeltaVel.Ftd.Constructs.Modules.All;
using SeltaVel.Ftd.Constructs.Modules.All.Weapons;
using SeltaVel.Ftd.Multiplayer;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Core.ConstructSpecialInfo;

public static class Persistence_Extend_PlayerProfiles
{
	/// <summary>
	/// Returns whether a constructable exists under thisObj's DesignerDefaultConstructableName,
	/// handing the lookup to CLoad.
	/// </summary>
	public static bool CheckDefaultConstructableName(this MPersistence thisObj)
	{
		return CLoad.DoesConstructableExist_Name(thisObj.DesignerDefaultConstructableName);
	}


}
public class GAMESTATE : MonoBehaviour
{

    public void OnGUI()
    {
        // Nothing is drawn while any other GUI is showing, so this overlay appears only when the
        // screen is otherwise free.
        if (!GuiDisplayer.GetSingleton().IsAnyGUIShowing())
        {
            UiMatrix.Scale();
            GUI.skin = R_Ui.MainStyle.Get();

            GUI.depth = UiDepths.UiOpportunistic;


            // The relationship summary is drawn only in campaign instances.
            if (InstanceSpecification.i.Header.IsAnyCampaign)
            {



                InstanceSpecification.i.Factions.Relationships.DisplayRelationshipSummary();
            }
        }
    }

 
    public static Transform T_GAMESTATE;

    public static Transform T_TERRAIN;

}
public class Objects
{
	private static Objects _instance = null;

	/// <summary>
	/// Created on first access; TearDown clears the static reference so the next access builds a
	/// fresh set of storages.
	/// </summary>
	public static Objects Instance
	{
		get
		{
			return _instance ?? (_instance = new Objects());
		}
	}
	/// <summary>
	/// Each storage gets a position selector; entries that are deleted, dead, or missing their
	/// transform report Vector3.zero instead of a real position.
	/// </summary>
	public ObjectStorage<ShieldProjector> Shields = new ObjectStorage<ShieldProjector>((ShieldProjector T) => T.IsNotDeleted ? T.GameWorldPosition : Vector3.zero);

	public ObjectStorage<TeleportPad> TeleportPads = new ObjectStorage<TeleportPad>((TeleportPad T) => T.IsNotDeleted ? T.GameWorldPosition : Vector3.zero);

	public ObjectStorage<Chair> Chairs = new ObjectStorage<Chair>((Chair T) => T.IsNotDeleted ? T.GameWorldPosition : Vector3.zero);

	public ObjectStorage<RemoteVehicleController> RemoteVehicleControllers = new ObjectStorage<RemoteVehicleController>((RemoteVehicleController T) => T.IsNotDeleted ? T.GameWorldPosition : Vector3.zero);

	public ObjectStorage<AiNode> AIEntities = new ObjectStorage<AiNode>((AiNode T) => T.IsAlive ? T.GoverningBlock.GameWorldPosition : Vector3.zero);

	public ObjectStorage<I_Targetable> UniversalTargets = new ObjectStorage<I_Targetable>((I_Targetable T) => T.Exists ? T.CentreOfMass : Vector3.zero);

	public ObjectStorage<Missile> Missiles = new ObjectStorage<Missile>((Missile T) => (T.transform != null) ? T.transform.position : Vector3.zero);

	public ObjectStorage<RepairBug> RepairBugs = new ObjectStorage<RepairBug>((RepairBug T) => (T.myTransform != null) ? T.myTransform.position : Vector3.zero);

	public ObjectStorage<HotAirBalloon> Balloons = new ObjectStorage<HotAirBalloon>((HotAirBalloon T) => (T.transform != null) ? T.transform.position : Vector3.zero);

	public ObjectStorage<PlayerSetupBase> Players = new ObjectStorage<PlayerSetupBase>((PlayerSetupBase T) => (T.transform != null) ? T.transform.position : Vector3.zero);

	private Objects()
	{
		TestTearDown.RegisterForSingletonTeardown(TeardownPhase.FinalCleanup, TearDown);
	}

	private void TearDown()
	{
		// Clearing the static reference first means any later Instance access creates a new object
		// rather than returning the torn-down one.
		_instance = null;
		Shields.TearDown();
		TeleportPads.TearDown();
		TeleportPads.TearDown();
		Chairs.TearDown();
		RemoteVehicleControllers.TearDown();
		AIEntities.TearDown();
		UniversalTargets.TearDown();
		Missiles.TearDown();
		RepairBugs.TearDown();
		Balloons.TearDown();
		Players.TearDown();
	}
}
public class ForceRepairer
{
	/// <summary>
	/// Item definitions shared by every repairer, loaded once in the static constructor; used to
	/// price blocks by runtime id and to read their volume.
	/// </summary>
	private static ModificationComponentContainerItem _itemTypes;

	/// <summary>
	/// Material source for repairs, replaced by the constructor argument; it may be null for forced
	/// repairs, because that path never draws from it.
	/// </summary>
	public IResourceStoreGroup _resourceStore = new ResourceStoreGroup();

	static ForceRepairer()
	{
		_itemTypes = Configured.i.Get<ModificationComponentContainerItem>();
	}

	public ForceRepairer(IResourceStoreGroup resourceStore)
	{
		_resourceStore = resourceStore;
	}

	/// <summary>
	/// Works through the extra-damage pool first: while ExtraDamage is above zero, each call takes
	/// 10 material and lowers ExtraDamage by 10 divided by the source's total material cost, so a
	/// 500-material design loses 0.02 per call. Blueprint blocks are tried only when no extra
	/// damage remains or the repair is forced.
	/// </summary>
	public RepairResult AttemptRepair(Force repairee, bool forceRepairOfOneBlock = false)
	{
		if (!forceRepairOfOneBlock && repairee.ZENLELIX.ExtraDamage > 0f)
		{
			if (_resourceStore.TakeIfAvailable(10f))
			{
				float damageFixed = 10f / repairee.Source.GetResourceCost(ValueQueryType.IncludeSubObjects).Material;
				repairee.ZENLELIX.ExtraDamage -= damageFixed;
				return RepairResult.ExtraDamageFixed;
			}
			return RepairResult.NotEnoughMaterial;
		}
		repairee.EnsureBlueprintSource();
		return AttemptRepairIgnoringExtraDamage(repairee.ZENLELIX, repairee.Source.GetBlueprint(), forceRepairOfOneBlock);
	}

	/// <summary>
	/// Repairs at most one block from BP and, only when one was repaired, refreshes ZENLELIX:
	/// StateOfRepair becomes alive over total blocks, AliveVolume grows by the repaired item's
	/// volume, and ZenlelixRepair applies the block id.
	/// </summary>
	public RepairResult AttemptRepairIgnoringExtraDamage(ConstructableSpecialInfo ZENLELIX, Blueprint BP, bool forceRepairOfOneBlock = false)
	{
		int idRepaired;
		RepairResult result = SearchBlueprint(BP, forceRepairOfOneBlock, out idRepaired);
		// idRepaired is -1 unless a block was actually repaired, so the ZENLELIX is updated only for a
		// real repair.
		if (idRepaired > -1)
		{
			// Example: 90 alive of 120 total blocks gives a StateOfRepair of 0.75.
			ZENLELIX.StateOfRepair = (float)BP.CalculateAliveBlockCount() / (float)BP.CalculateTotalBlockCount();
			ZENLELIX.AliveVolume += _itemTypes.Components[idRepaired].SizeInfo.Volume;
			ZenlelixRepair.UpdateZenlelixWithRepairs(ZENLELIX, idRepaired);
		}
		return result;
	}

	/// <summary>
	/// Walks BP's blocks from its saved NextBlockToRepair cursor, then recurses into sub-blueprints
	/// in order. Returns OneBlock as soon as a block is repaired, NotEnoughMaterial when the next
	/// block cannot be paid for, and NoRepairsNeeded only when this blueprint and all its
	/// sub-blueprints have nothing left.
	/// </summary>
	private RepairResult SearchBlueprint(Blueprint BP, bool forceRepairOfOneBlock, out int idRepaired)
	{
		// Blocks are scanned only while some are dead, and the cursor only moves forward, so
		// blocks before it are treated as already handled.
		if (BP.AliveCount < BP.BlockCount)
		{
			while (BP.NextBlockToRepair < BP.BlockCount)
			{
				Blueprint blueprint = BP;
				int index;
				int next = blueprint.NextBlockToRepair;
				// The cursor advances before the block is checked, so skipped blocks and a
				// repaired block are not visited again by later calls.
				blueprint.NextBlockToRepair = next + 1;
				index = next;
				// Blocks already in state A are skipped; a repair puts a block into that state
				// below.
				if (BP.BlockState[index] == DeadState.A)
				{
					continue;
				}
				int blockId = -1;
				// A forced repair takes the stored block id without looking up or paying for
				// material.
				if (forceRepairOfOneBlock)
				{
					blockId = BP.BlockIds[index];
				}
				else
				{
					blockId = CanBlockBeRepaired(BP.BlockIds[index]);
				}
				if (blockId > -1)
				{
					Blueprint repairedBlueprint = BP;
					next = repairedBlueprint.AliveCount;
					repairedBlueprint.AliveCount = next + 1;
					BP.BlockState[index] = DeadState.A;
					idRepaired = blockId;
					return RepairResult.OneBlock;
				}
				// On failure the cursor steps back to this block so the next call retries it.
				BP.NextBlockToRepair = index;
				idRepaired = -1;
				return RepairResult.NotEnoughMaterial;
			}
		}
		if (BP.SCs != null)
		{
			foreach (Blueprint SC in BP.SCs)
			{
				// A sub-blueprint needing no repairs moves the search on; OneBlock or
				// NotEnoughMaterial ends it with that result and its idRepaired.
				switch (SearchBlueprint(SC, forceRepairOfOneBlock, out idRepaired))
				{
				case RepairResult.OneBlock:
					return RepairResult.OneBlock;
				case RepairResult.NoRepairsNeeded:
					continue;
				case RepairResult.NotEnoughMaterial:
					return RepairResult.NotEnoughMaterial;
				}
			}
		}
		idRepaired = -1;
		return RepairResult.NoRepairsNeeded;
	}

	/// <summary>
	/// Returns the id when its item definition is found and its material cost can be taken from the
	/// store, otherwise -1; an unknown id costs nothing.
	/// </summary>
	private int CanBlockBeRepaired(int i)
	{
		bool found;
		ItemDefinition itemDefinition = _itemTypes.FindUsingTheRuntimeId(i, out found);
		if (!found)
		{
			return -1;
		}
		if (_resourceStore.TakeIfAvailable(itemDefinition.Cost.Material))
		{
			return i;
		}
		return -1;
	}
}
public class OutOfPlayRepairManager
{
	private static OutOfPlayRepairManager _instance = null;

	private RepairDrawer _drawer = new RepairDrawer();

	public RepairHistory History = new RepairHistory();

	/// <summary>
	/// Reused across forces: recalculated for each force's faction and position before a
	/// ForceRepairer is built on it.
	/// </summary>
	public ResourceStoreGroup _resourceStore = new ResourceStoreGroup();

	/// <summary>
	/// Supplies the repairer and repairee lists for each run and each repairer's own list of
	/// targets.
	/// </summary>
	private CalculationData _data = new CalculationData();

	public static OutOfPlayRepairManager Instance
	{
		get
		{
			return _instance ?? (_instance = new OutOfPlayRepairManager());
		}
	}

	private OutOfPlayRepairManager()
	{
		TestTearDown.RegisterForSingletonTeardown(TeardownPhase.FinalCleanup, TearDown);
		// Scene changes clear the history and the timed event drives Run; TearDown removes both
		// handlers again.
		GameEvents.SceneChange.RegWithEvent(Reset, clear: false);
		GameEvents.Twelve_Minute.RegWithEvent(Run);
	}

	public void GuiEntry(bool map)
	{
		_drawer.GuiEntry(History, map);
	}

	private void TearDown()
	{
		_instance = null;
		GameEvents.SceneChange.UnregWithEvent(Reset);
		GameEvents.Twelve_Minute.UnregWithEvent(Run);
	}

	private void Reset()
	{
		History.Reset();
	}

	/// <summary>
	/// Clients return before touching history, since theirs comes from the server through
	/// _Client_DoRepairs. History is reset with this step's length before the battle check, so an
	/// active battle leaves it empty. Repairs of other vehicles run before self-repairs and so draw
	/// on resources first.
	/// </summary>
	public void Run(ITimeStep dt)
	{
		if (Net.IsClient)
		{
			return;
		}
		History.Reset(dt.DeltaTime);
		if (BattleOrchestrator.Active)
		{
			return;
		}
		_data.GetData(out var repairers, out var repairees);
		RepairOtherVehicles(dt, repairers);
		RepairYourself(dt, repairees);
		// Only a server sends the history gathered in this run.
		if (Net.IsServer)
		{
			ServerCode_SendRepairInfoToClient();
		}
	}

	/// <summary>
	/// Only forces with a positive RepairSelfWithDamage rate repair themselves.
	/// </summary>
	private void RepairYourself(ITimeStep dt, List<Force> repairees)
	{
		foreach (Force repairee in repairees)
		{
			if (repairee.ZENLELIX.RepairSelfWithDamage > 0f)
			{
				RepairYourselfDoOne(dt, repairee);
			}
		}
	}

	private void RepairYourselfDoOne(ITimeStep dt, Force repairee)
	{
		ObjectId factionId = repairee.FactionId;
		float volumeAllowance = factionId.FactionInst().VolumeAllowance;
		// A finite faction volume allowance stops self-repair once the force's alive volume
		// reaches it; an infinite allowance never blocks it.
		if (volumeAllowance < float.PositiveInfinity && repairee.ZENLELIX.AliveVolume >= volumeAllowance)
		{
			return;
		}
		// Self-repair gets a quarter of the attempts used for repairing others: a product of 10
		// before the division gives CeilToInt(2.5) = 3 attempts, and any positive product gives at
		// least one.
		int repairsAllowed = Mathf.CeilToInt(dt.DeltaTime * repairee.ZENLELIX.RepairSelfWithDamage * RepairOther.RepairTime / 4f);
		int repairsDone = 0;
		_resourceStore.CalculateForGameWorldPosition(repairee.FactionId, repairee.GetGamePositionOfForce(), true);
		ForceRepairer forceRepairer = new ForceRepairer(_resourceStore);
		for (int i = 0; i < repairsAllowed; i++)
		{
			switch (forceRepairer.AttemptRepair(repairee))
			{
			case RepairResult.OneBlock:
				repairsDone++;
				History.Add(repairee, repairee, 1, 0);
				break;
			case RepairResult.ExtraDamageFixed:
				repairsDone++;
				History.Add(repairee, repairee, 0, 1);
				break;
			// Running out of material or having nothing left to fix ends this force's self-repair
			// for the step.
			case RepairResult.NotEnoughMaterial:
				return;
			case RepairResult.NoRepairsNeeded:
				return;
			}
			if (repairsDone >= repairsAllowed)
			{
				break;
			}
		}
	}

	private void RepairOtherVehicles(ITimeStep dt, List<Force> repairers)
	{
		foreach (Force repairer in repairers)
		{
			RepairOtherVehiclesDoOne(dt, repairer);
		}
	}

	/// <summary>
	/// Spreads repairs round-robin: each outer pass tries one repair on every remaining target.
	/// Targets reporting NoRepairsNeeded are removed from the list returned by _data, with j
	/// stepped back so the next target is not skipped. Successes are capped at repairsAllowed, and
	/// the first NotEnoughMaterial ends this repairer's work.
	/// </summary>
	private void RepairOtherVehiclesDoOne(ITimeStep dt, Force repairer)
	{
		List<Force> forRepairer = _data.GetFor(repairer);
		_resourceStore.CalculateForGameWorldPosition(repairer.FactionId, repairer.GetGamePositionOfForce(), true);
		ForceRepairer forceRepairer = new ForceRepairer(_resourceStore);
		// Example: a product of 2.3 gives CeilToInt = 3 successful repairs for this repairer in
		// this step.
		int repairsAllowed = Mathf.CeilToInt(dt.DeltaTime * repairer.ZENLELIX.RepairOtherWithDamage * RepairOther.RepairTime);
		int repairsDone = 0;
		int remaining = forRepairer.Count;
		for (int i = 0; i < repairsAllowed; i++)
		{
			for (int j = 0; j < remaining; j++)
			{
				Force force = forRepairer[j];
				switch (forceRepairer.AttemptRepair(force))
				{
				case RepairResult.OneBlock:
					repairsDone++;
					History.Add(repairer, force, 1, 0);
					break;
				case RepairResult.ExtraDamageFixed:
					repairsDone++;
					History.Add(repairer, force, 0, 1);
					break;
				case RepairResult.NoRepairsNeeded:
					forRepairer.RemoveAt(j);
					j--;
					remaining--;
					break;
				case RepairResult.NotEnoughMaterial:
					return;
				}
				if (repairsDone >= repairsAllowed)
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// Encodes each history entry as three ints: repairee id, repairer id, then the block count if
	/// positive, otherwise the negated extra-damage call count. 4 blocks encode as 4; 0 blocks with
	/// 2 extra-damage calls encode as -2; an entry with both keeps only the block count.
	/// </summary>
	private void ServerCode_SendRepairInfoToClient()
	{
		HashSet<Force> extraDamaged = new HashSet<Force>();
		int[] info = new int[History.History.Count * 3];
		int index = 0;
		foreach (RepairInfo item in History.History)
		{
			info[index++] = item.Repairee.Id.Id;
			info[index++] = item.Repairer.Id.Id;
			if (item.BlocksRepaired > 0)
			{
				info[index++] = item.BlocksRepaired;
			}
			else
			{
				info[index++] = -item.ExtraDamageCalls;
			}
			if (item.ExtraDamageCalls > 0)
			{
				extraDamaged.Add(item.Repairee);
			}
		}
		// The ints are block-copied into a byte array for the RPC; repairees with extra-damage
		// calls have their current ExtraDamage sent separately below.
		byte[] bytes = new byte[info.Length * sizeof(int)];
		Buffer.BlockCopy(info, 0, bytes, 0, bytes.Length);
		InstantComs.GetSingleton().SendRpc(new RpcRequest(delegate(NetworkView n)
		{
			ServerOutgoingRpcs.OutOfPlayRepairInfo(n, bytes);
		}));
		foreach (Force force in extraDamaged)
		{
			FleetForceChangeSync.Instance.ForceExtraDamage(force, force.ZENLELIX.ExtraDamage);
		}
	}

	/// <summary>
	/// Decodes the server's triples and replays them: a positive count becomes that many forced
	/// one-block repairs, while a negative count is only recorded as extra-damage calls because the
	/// loop runs zero times. A trailing partial triple is dropped by the integer division; unknown
	/// forces and zero counts are logged and skipped.
	/// </summary>
	public void _Client_DoRepairs(byte[] info)
	{
		int[] entries = new int[info.Length / sizeof(int)];
		Buffer.BlockCopy(info, 0, entries, 0, entries.Length * sizeof(int));
		if (entries.Length % 3 != 0)
		{
			AdvLogger.LogWarning("Wrong number of elements received- should be a multiple of three");
		}
		// Client history is replaced by this message's contents.
		History.Reset();
		int entry = 0;
		while (entry < entries.Length / 3)
		{
			int repaireeId = entries[entry * 3];
			int repairerId = entries[entry * 3 + 1];
			int count = entries[entry * 3 + 2];
			Force repairee = ForceManager.Instance.GetForceByID(new ObjectId(repaireeId));
			Force repairer = ForceManager.Instance.GetForceByID(new ObjectId(repairerId));
			if (repairee == null)
			{
				AdvLogger.LogWarning("Repairee is null- this is very dangerous");
			}
			else if (repairer == null)
			{
				AdvLogger.LogWarning("Repairer is null- this is very dangerous");
			}
			else if (count == 0)
			{
				AdvLogger.LogInfo("Blocks to repair is 0");
			}
			else
			{
				repairee.EnsureBlueprintSource();
				if (repairee.Source.Type != ForceSource.Blueprint && repairee.Source.Type != ForceSource.RepairingFactionDesign)
				{
					AdvLogger.LogWarning("Repairee source is not Blueprint or RepairingFactionDesign (it was " + repairee.Source.Type + " )- this is very dangerous");
				}
				else
				{
					if (repairee.ZENLELIX.RepairMode != RepairMode.Repairing)
					{
						AdvLogger.LogWarning("Repairee is not repairing- this is very dangerous");
					}
					if (count > 0)
					{
						History.Add(repairer, repairee, count, 0);
					}
					else
					{
						History.Add(repairer, repairee, 0, -count);
					}
					// No resource store is given because forced repairs never draw material.
					ForceRepairer forceRepairer = new ForceRepairer(null);
					for (int i = 0; i < count; i++)
					{
						RepairResult repairResult = forceRepairer.AttemptRepair(repairee, forceRepairOfOneBlock: true);
						// Any result other than OneBlock is logged with the force's name, source
						// type and repair percentage.
						if (repairResult != RepairResult.OneBlock)
						{
							switch (repairResult)
							{
							case RepairResult.NotEnoughMaterial:
								AdvLogger.LogError($"|{repairee.Name} block repair order index {i} failed with {RepairResult.NoRepairsNeeded}. [{repairee.Source.Type}] [{(repairee.ZENLELIX.StateOfRepair * 100f).R3()}%]");
								break;
							case RepairResult.ExtraDamageFixed:
								AdvLogger.LogError($"|{repairee.Name} block repair order index {i} failed with {RepairResult.NoRepairsNeeded}. [{repairee.Source.Type}] [{(repairee.ZENLELIX.StateOfRepair * 100f).R3()}%]");
								break;
							case RepairResult.NoRepairsNeeded:
								AdvLogger.LogError($"|{repairee.Name} block repair order index {i} failed with {RepairResult.NoRepairsNeeded}. [{repairee.Source.Type}] [{(repairee.ZENLELIX.StateOfRepair * 100f).R3()}%]");
								break;
							}
						}
					}
				}
			}
			entry++;
		}
	}
}
public class RepairHistory
{
	/// <summary>
	/// Length of the step the history covers; set by Reset, 5 by default.
	/// </summary>
	public float TimeBetweenRepairs { get; private set; } = 5f;

	
	public GameTime TimeOfHistory = new GameTime();

	public List<RepairInfo> History = new List<RepairInfo>();

	private RepairInfo _current = null;

	/// <summary>
	/// Clears every entry and stamps TimeOfHistory with the current time.
	/// </summary>
	public void Reset(float time = 5f)
	{
		TimeBetweenRepairs = time;
		TimeOfHistory.Now();
		History.Clear();
		_current = null;
	}

	/// <summary>
	/// Linear search for the entry matching both forces; found is left unchanged when none matches.
	/// </summary>
	private bool Find(Force repairer, Force repairee, ref RepairInfo found)
	{
		for (int i = 0; i < History.Count; i++)
		{
			if (History[i].Repairer == repairer && History[i].Repairee == repairee)
			{
				found = History[i];
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Keeps one entry per repairer and repairee pair. The last used entry is checked first, so
	/// repeated adds for the same pair skip the search; otherwise a matching entry becomes current
	/// and is added to, or a new one is appended.
	/// </summary>
	public void Add(Force repairer, Force repairee, int blocks, int extraDamage)
	{
		if (_current != null && _current.Repairee == repairee && _current.Repairer == repairer)
		{
			_current.BlocksRepaired += blocks;
			_current.ExtraDamageCalls += extraDamage;
		}
		else if (!Find(repairer, repairee, ref _current))
		{
			_current = new RepairInfo(repairer, repairee, blocks, extraDamage);
			History.Add(_current);
		}
		else
		{
			_current.BlocksRepaired += blocks;
			_current.ExtraDamageCalls += extraDamage;
		}
	}
}
public class RepairInfo
{
	public Force Repairer;

	public Force Repairee;

	public int BlocksRepaired;

	public int ExtraDamageCalls;

	public int TotalOperations => BlocksRepaired + ExtraDamageCalls;

	public RepairInfo(Force repairer, Force repairee, int blocks, int extraDamage)
	{
		Repairer = repairer;
		Repairee = repairee;
		BlocksRepaired = blocks;
		ExtraDamageCalls = extraDamage;
	}
}
public class RadarReturnMeasurement
{
	private Mesh _mesh;

	private float[] _azimuths;

	private float[] _elevations;

	private float[,] _results;

	private List<Vector3> verts = new List<Vector3>();

	private List<Vector3> normals = new List<Vector3>();

	private List<int> triangles = new List<int>();

	/// <summary>
	/// Uses 1-degree steps: 360 azimuths from 0 to 359 and 180 elevations from 0 to 179, with one
	/// result cell per pair.
	/// </summary>
	public RadarReturnMeasurement(Mesh meshToMeasure)
	{
		_mesh = meshToMeasure;
		_azimuths = new float[360];
		_elevations = new float[180];
		for (int i = 0; i < 360; i++)
		{
			_azimuths[i] = i;
		}
		for (int j = 0; j < 180; j++)
		{
			_elevations[j] = j;
		}
		_results = new float[360, 180];
	}

	/// <summary>
	/// Fills all 64,800 result cells and logs their sum.
	/// </summary>
	public void MeasureAverageReturn()
	{
		float total = 0f;
		for (int i = 0; i < _azimuths.Length; i++)
		{
			for (int j = 0; j < _elevations.Length; j++)
			{
				float measured = MeasureReturnFromAzEl(_azimuths[i], _elevations[j]);
				_results[i, j] = measured;
				total += measured;
			}
		}
		AdvLogger.LogInfo($"Total return is {total}");
	}

	/// <summary>
	/// Builds a direction with elevation as pitch and azimuth as yaw, then sums, over every
	/// triangle, its area divided by the squared angle in degrees between the reflected direction
	/// and the reverse of the incoming one. The divisor is floored at 1, so a triangle reflecting
	/// within 1 degree of straight back adds its full area; at 10 degrees it adds area/100.
	/// </summary>
	private float MeasureReturnFromAzEl(float az, float el)
	{
		Vector3 direction = Quaternion.Euler(el, az, 0f) * Vector3.forward;
		// The mesh data is re-read into the reused lists on every call, once per angle pair.
		_mesh.GetVertices(verts);
		_mesh.GetNormals(normals);
		_mesh.GetTriangles(triangles, 0);
		float total = 0f;
		int triangleCount = Mathf.RoundToInt(triangles.Count / 3);
		for (int i = 0; i < triangleCount; i++)
		{
			Vector3 normal1 = normals[triangles[i * 3]];
			Vector3 normal2 = normals[triangles[i * 3 + 1]];
			Vector3 normal3 = normals[triangles[i * 3 + 2]];
			// The face normal is the normalized sum of the three vertex normals.
			Vector3 faceNormal = (normal1 + normal2 + normal3).normalized;
			Vector3 reflected = Vector3.Reflect(direction, faceNormal);
			float angle = Vector3.Angle(reflected, -direction);
			Vector3 vertex1 = verts[triangles[i * 3]];
			Vector3 vertex2 = verts[triangles[i * 3 + 1]];
			Vector3 vertex3 = verts[triangles[i * 3 + 2]];
			float area = AreaOfTriangle(vertex1, vertex2, vertex3);
			float triangleReturn = area / Mathf.Max(1f, angle * angle);
			total += triangleReturn;
		}
		return total;
	}

	/// <summary>
	/// Half the product of two sides and the sine of the angle between them; sides 2 and 3 at 90
	/// degrees give 3.
	/// </summary>
	private float AreaOfTriangle(Vector3 v1, Vector3 v2, Vector3 v3)
	{
		float side1 = Vector3.Distance(v1, v2);
		float side2 = Vector3.Distance(v1, v3);
		float angle = Vector3.Angle(v2 - v1, v3 - v1);
		return side1 * side2 * 0.5f * Mathf.Sin(angle * ((float)Math.PI / 180f));
	}
}
public class ForceResourceWrapper : ResourceStoreAbstract
{
	public ConstructableSpecialInfo ZENLELIX { get; private set; }

	public override bool IsCommodityStore => false;

	/// <summary>
	/// Backs the store's material and energy modules with ZENLELIX fields: material uses Natural
	/// with MaterialCapacity, energy uses Energy with EnergyCapacity.
	/// </summary>
	public ForceResourceWrapper(ObjectId team, ConstructableSpecialInfo ZENLELIX)
		: base(team)
	{
		iMaterial = new ZenlelixResourceModule(enumResourceType.material, ZENLELIX, enumConstructableSpecialInfo.Natural, enumConstructableSpecialInfo.MaterialCapacity);
		iEnergy = new ZenlelixResourceModule(enumResourceType.energy, ZENLELIX, enumConstructableSpecialInfo.Energy, enumConstructableSpecialInfo.EnergyCapacity);
		this.ZENLELIX = ZENLELIX;
	}

	/// <summary>
	/// Releases both modules and the ZENLELIX reference and returns null, so a caller can clear its
	/// own reference in one assignment.
	/// </summary>
	public ForceResourceWrapper CleanUp()
	{
		iMaterial = iMaterial.CleanUp();
		iEnergy = iEnergy.CleanUp();
		ZENLELIX = null;
		return null;
	}
}
[Serializable]
public abstract class ResourceLevelAbstract : IResourcePacket
{
	public abstract enumResourceType Type { get; set; }

	public abstract double Quantity { get; set; }

	public abstract float fQuantity { get; set; }

	public abstract float Maximum { get; set; }

	/// <summary>
	/// A Maximum of zero or less yields 0 instead of dividing.
	/// </summary>
	public float Fraction => (Maximum > 0f) ? (fQuantity / Maximum) : 0f;

	public virtual float HeadRoom
	{
		get
		{
			// An infinite maximum means unlimited room; otherwise room never drops below 0 even
			// when quantity exceeds the maximum.
			if (float.IsInfinity(Maximum))
			{
				return float.PositiveInfinity;
			}
			return Mathf.Max(0f, Maximum - fQuantity);
		}
	}

	/// <summary>
	/// All of n or nothing: NaN fails, a negative request succeeds without changing Quantity, and a
	/// request above Quantity fails and leaves it untouched.
	/// </summary>
	public virtual bool Take(float n)
	{
		if (float.IsNaN(n))
		{
			return false;
		}
		if (n < 0f)
		{
			return true;
		}
		if (n > Quantity)
		{
			return false;
		}
		Quantity -= n;
		return true;
	}

	/// <summary>
	/// Takes up to n and returns the shortfall: with Quantity 3, asking for 5 empties the store and
	/// returns 2. NaN and negative requests take nothing and return 0.
	/// </summary>
	public virtual float TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(float n)
	{
		if (float.IsNaN(n))
		{
			return 0f;
		}
		if (n < 0f)
		{
			return 0f;
		}
		if (n < Quantity)
		{
			Quantity -= n;
			return 0f;
		}
		double result = n - Quantity;
		Quantity = 0.0;
		return (float)result;
	}

	/// <summary>
	/// NaN is ignored, and the value is capped at Maximum.
	/// </summary>
	public virtual void SetQuantity(double d)
	{
		if (double.IsNaN(d))
		{
			return;
		}
		Quantity = Math.Min(d, Maximum);
	}

	/// <summary>
	/// Adds as much of n as fits and returns the rest: with 2 of headroom, giving 5 adds 2 and
	/// returns 3. A negative n adds nothing and returns n itself.
	/// </summary>
	public virtual float Give(float n)
	{
		float given = Mathf.Max(0f, n);
		given = Mathf.Min(given, HeadRoom);
		Quantity += given;
		return n - given;
	}

	/// <summary>
	/// procurement is a fraction of Maximum: with Maximum 100, quantity 30 and procurement 0.5,
	/// this returns 20.
	/// </summary>
	public float NeededToGetToThisLevel(float procurement)
	{
		return Mathf.Max(0f, Maximum * procurement - fQuantity);
	}

	/// <summary>
	/// Quantity 70 against level 0.5 of a 100 maximum returns 20.
	/// </summary>
	public float ExtraAboveThisLevel(float procurement)
	{
		return Mathf.Max(0f, fQuantity - Maximum * procurement);
	}

	/// <summary>
	/// Unlike Fraction, this returns div0value only when Maximum is exactly zero.
	/// </summary>
	public virtual float GetFraction(float div0value = 0f)
	{
		if (!(Maximum == 0f))
		{
			return fQuantity / Maximum;
		}
		return div0value;
	}

	/// <summary>
	/// Removing capacity loses a proportional share of quantity: taking 25 from a 100 maximum
	/// holding 80 leaves 60 in a 75 maximum. Without a positive maximum, quantity is zeroed.
	/// </summary>
	public void RemoveStorageLoseSome(float capacity)
	{
		if (Maximum > 0f)
		{
			float fractionLost = capacity / Maximum;
			Quantity *= 1f - fractionLost;
			Maximum = Mathf.Max(0f, Maximum - capacity);
		}
		else
		{
			Quantity = 0.0;
		}
	}

	/// <summary>
	/// Shrinks capacity but keeps quantity up to the new maximum: 80 held in 100, minus 25
	/// capacity, leaves 75 in 75.
	/// </summary>
	public void RemoveStorageRedistribute(float capacity)
	{
		Maximum = Mathf.Max(0f, Maximum - capacity);
		Quantity = Math.Min(Quantity, Maximum);
	}

	/// <summary>
	/// Full storage brings its capacity in as quantity; empty storage adds only room.
	/// </summary>
	public void AddStorage(float capacity, bool isFull)
	{
		Maximum += capacity;
		if (isFull)
		{
			Quantity += capacity;
		}
	}

	public void AddStorage(float capacity, float amount)
	{
		Maximum += capacity;
		Quantity += amount;
	}

	public virtual IResourcePacket CleanUp()
	{
		return null;
	}
}
public static class ResourceExtensions
{
	/// <summary>
	/// Each field is replaced by what the store could not accept, so the packet ends up holding the
	/// overflow.
	/// </summary>
	public static void GiveTo(this RawAndProcessedResourcePacket obj, ResourceStoreAbstract rs)
	{
		obj.m = rs.iMaterial.Give(obj.m);
		obj.en = rs.iEnergy.Give(obj.en);
	}

	/// <summary>
	/// Moves the store's entire material and energy into the packet, overwriting the packet's
	/// previous values.
	/// </summary>
	public static void TakeFrom(this RawAndProcessedResourcePacket obj, ResourceStoreAbstract rs)
	{
		obj.m = rs.iMaterial.fQuantity;
		obj.en = rs.iEnergy.fQuantity;
		rs.iMaterial.Take(obj.m);
		rs.iEnergy.Take(obj.en);
	}

	/// <summary>
	/// Energy counts at half its material equivalent: 10 material and 20 energy with an
	/// EnergyPerMaterial of 4 give 10 + 5 * 0.5 = 12.5.
	/// </summary>
	public static float GetConvertedMaterialValue(this RawAndProcessedResourcePacket obj)
	{
		float energyAsMaterial = obj.en / FuelConstants.EnergyPerMaterial;
		return obj.m + energyAsMaterial * 0.5f;
	}
}
