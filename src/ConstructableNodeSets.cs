/*
 * Keeps one node set of each kind for a main construct and gives blocks typed access to them.
 * Every property reads DictionaryOfAllSets with the construct and a lambda that can build its set,
 * so the order of first reads is the order in which sets come into being. Before blocks
 * initialise, LinkUpExternallyPriorToBlocksInitialising reads every property once and records the
 * sets in _sets. After blocks initialise, a steam manager is put on the construct's fixed update,
 * and in the BlockMop clean-up phase each recorded set is cleaned and the record emptied. The
 * module is registered under IConstructHeadlessSet and IConstructHeadlessSetRestricted.
 */
using System.Collections.Generic;
using SeltaVel.Blocks.Heartstones;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Blocks.RingShields;
using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Collections;
using SeltaVel.Ftd.BasicResources.Resources;
using SeltaVel.Modding;

/// <summary>
/// The construct's node sets (the networks that link connected blocks: engines, pipes, ammo, missiles, lasers...),
/// one of each kind, made before the blocks initialise so that each block finds its set to join; each set keeps
/// itself linked through the construct's change listeners. Once the blocks have initialised, the construct's steam
/// (boilers, pipes, pistons, cranks and turbines of these sets and of its block stores) runs each fixed step.
/// </summary>
[ConstructModule(typeof(IConstructHeadlessSet), typeof(IConstructHeadlessSetRestricted))]
public class ConstructableNodeSets : MainConstructModule, IConstructHeadlessSet
{
	/// <summary>
	/// The sets that CleanUp will clean, filled only by LinkUpExternallyPriorToBlocksInitialising;
	/// a new set property must also be read there, or its set is never cleaned up.
	/// </summary>
	private readonly List<IDestroySet> _sets = new List<IDestroySet>();

	public ConstructableNodeSets(MainConstruct C) : base(C)
	{
	}

	/// <summary>
	/// The store behind every set property below; each property passes _construct and a lambda that
	/// takes that MainConstruct and makes its kind of set.
	/// </summary>
	public DictionaryOfTypesWithConstructor<MainConstruct> DictionaryOfAllSets { get; } = new DictionaryOfTypesWithConstructor<MainConstruct>();

	public AiNodeSet AiNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new AiNodeSet(c));

	public SteamBoilerNodeSet BoilerNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new SteamBoilerNodeSet(c));

	public SteamPipeNodeSet SteamPipeNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new SteamPipeNodeSet(c));

	public MissileNodeSet MissileNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new MissileNodeSet(c));

	public FuelEngineNodeSet FuelEngineNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new FuelEngineNodeSet(c));

	public ExhaustNodeSet ExhaustNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new ExhaustNodeSet(c));

	public DrillNodeSet DrillNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new DrillNodeSet(c));

	public ElectricEngineNodeSet ElectricEngineNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new ElectricEngineNodeSet(c));

	public HeartStoneNodeSet HeartStoneNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new HeartStoneNodeSet(c));

	public FuelRefineryNodeSet FuelRefineryNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new FuelRefineryNodeSet(c));

	public JetNodeSet JetNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new JetNodeSet(c));

	public ControlSurfaceNodeSet ControlSurfaceNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new ControlSurfaceNodeSet(c));

	public CramNodeSet CramNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new CramNodeSet(c));

	/// <summary>
	/// This property is named after its type instead of taking the Nodes ending its neighbours use,
	/// so inside this class AdvCannonNodeSet can mean either the property or the type.
	/// </summary>
	public AdvCannonNodeSet AdvCannonNodeSet => DictionaryOfAllSets.GetOrConstruct(_construct, c => new AdvCannonNodeSet(c));

	public LaserCombinerNodeSet LaserCombinerNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new LaserCombinerNodeSet(c));

	public LaserNodeSet LaserNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new LaserNodeSet(c));

	public AdvAmmoNodeSet AdvAmmoNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new AdvAmmoNodeSet(c));

	public AntennaNodeSet AntennaNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new AntennaNodeSet(c));

	public HeliSpinnerNodeSet HeliSpinnerNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new HeliSpinnerNodeSet(c));

	public SteamTurbineNodeSet SteamTurbineNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new SteamTurbineNodeSet(c));

	public SteamCrankNodeSet SteamCrankNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new SteamCrankNodeSet(c));

	public SteamValveNodeSet SteamValveNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new SteamValveNodeSet(c));

	public SailNodeSet SailNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new SailNodeSet(c));

	public ParticleCannonNodeSet ParticleCannonNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new ParticleCannonNodeSet(c));

	public WarpDriveNodeSet WarpDriveNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new WarpDriveNodeSet(c));

	public RingShieldNodeSet RingShieldNodes => DictionaryOfAllSets.GetOrConstruct(_construct, c => new RingShieldNodeSet(c));

	public override void LinkUpExternallyPriorToBlocksInitialising()
	{
		// Each read here makes its set if it is not yet in the dictionary, so this list fixes the
		// order in which sets are made. Each set appears once, since listing one twice would clean
		// it twice.
		_sets.Add(AiNodes);
		// The pipes' set is made (and hears changes) before the boilers', so a boiler relinked for a change finds the
		// pipes beside it already in their network.
		_sets.Add(SteamPipeNodes);
		_sets.Add(BoilerNodes);
		_sets.Add(MissileNodes);
		_sets.Add(FuelEngineNodes);
		_sets.Add(ExhaustNodes);
		_sets.Add(DrillNodes);
		_sets.Add(ElectricEngineNodes);
		_sets.Add(HeartStoneNodes);
		_sets.Add(FuelRefineryNodes);
		_sets.Add(JetNodes);
		_sets.Add(ControlSurfaceNodes);
		_sets.Add(CramNodes);
		_sets.Add(AdvCannonNodeSet);
		_sets.Add(LaserCombinerNodes);
		_sets.Add(LaserNodes);
		_sets.Add(AdvAmmoNodes);
		_sets.Add(AntennaNodes);
		_sets.Add(HeliSpinnerNodes);
		_sets.Add(SteamTurbineNodes);
		_sets.Add(SteamCrankNodes);
		_sets.Add(SteamValveNodes);
		_sets.Add(SailNodes);
		_sets.Add(ParticleCannonNodes);
		_sets.Add(WarpDriveNodes);
		_sets.Add(RingShieldNodes);
	}

	public override void LinkUpExternallyAfterBlocksInitialising()
	{
		// The SteamCallManager is built only now, after the blocks exist, and the scheduler holds
		// it through the RunFixedUpdate delegate. This module keeps no reference to it, and each
		// call registers another manager.
		_construct.Scheduler.RegisterForFixedUpdate(new SteamCallManager(_construct).RunFixedUpdate);
	}

	protected override void CleanUp(CleanUpPhase phase)
	{
		// Every other phase is ignored, so the sets stay linked until the block mop.
		if (phase == CleanUpPhase.BlockMop)
		{
			// Cleaning and then clearing means a second BlockMop call finds an empty list and does
			// nothing; DictionaryOfAllSets is not emptied here.
			_sets.ForEach(s => s.CleanUp());
			_sets.Clear();
		}
	}
}
