/*
 * Runs a fortress main construct: it builds its Unity or test game object, seeds its starting
 * blocks, and on each fixed step on non-client sessions keeps the hull above terrain and charges
 * its turbines for staying aloft. Power needed scales with total mass and rises with height over
 * the ground. Whatever the turbines cannot cover turns into accumulated damage, which is spent on
 * random living non-turbine blocks. Move and spin requests are limited to one per frame each and
 * queued as MoveRotateCallback instances, which draw turbine power before shifting position or
 * yawing.
 */
using System;
using System.Linq;
using SeltaVel.Common.Forces;
using SeltaVel.Core;
using SeltaVel.Core.Attributes;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Constructs.Modules;
using SeltaVel.Ftd.Constructs.Modules.Main.Power;
using Ftd.Constructs.Modules.Main.Rigidity;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;

public class Fortress : MainConstruct
{
	public static ILocFile _locFile;

	/// <summary>
	/// Power per kilogram requested each fixed step before the height factor. FixedUpdate also
	/// multiplies it by 0.025, so 1000 kg asks for 500.
	/// </summary>
	private float powerPerKgPerFixedStep = 20f;

	private float damagePerPowerLossPerSecond = 1f;

	/// <summary>
	/// Frame counter of the last accepted MoveFortress call; later calls in the same frame are
	/// dropped.
	/// </summary>
	private ulong _movedThisFrame;

	/// <summary>
	/// Frame counter of the last accepted SpinFortress call, used the same way as _movedThisFrame.
	/// </summary>
	private ulong _spunThisFrame;

	public int stateCount;

	/// <summary>
	/// Damage owed from power shortfall. It carries across steps and is released only once it
	/// reaches 100.
	/// </summary>
	private float accumulatedDamage;

	static Fortress()
	{
		_locFile = Loc.GetFile("Constructs_Fortress");
	}

	public override void CONSTRUCT(Force force, IGlobalPosition globalPosition, CreatorDetails details)
	{
		base.CONSTRUCT(force, globalPosition, details);
	}

	public override void InitialiseStage1(MiscDataSerialisation data, ConfigurationManagerComponentLinker linker)
	{
		base.InitialiseStage1(data, linker);
		base.GameObject.LeaveJustYaw();
	}

	/// <summary>
	/// Outside unit tests a real Unity GameObject with a FortressGameObject component is created.
	/// Under unit tests a plain DummyFortressGameObject is used instead. Either way the object is
	/// linked back to this construct as AllConstruct and MainConstruct.
	/// </summary>
	public override void SpawnGameObject(IGlobalPosition globalPosition)
	{
		if (!Constants.Get.IsUnitTesting)
		{
			FortressGameObject fortressGameObject = new GameObject().AddComponent<FortressGameObject>();
			fortressGameObject.SetFrame(globalPosition);
			fortressGameObject.AllConstruct = this;
			fortressGameObject.MainConstruct = this;
			MainGameObject = fortressGameObject;
			base.GameObject = fortressGameObject;
			return;
		}
		DummyFortressGameObject dummyFortressGameObject = new DummyFortressGameObject();
		dummyFortressGameObject.SetFrame(globalPosition);
		base.GameObject = dummyFortressGameObject;
		MainGameObject = dummyFortressGameObject;
		base.GameObject.AllConstruct = this;
		dummyFortressGameObject.MainConstruct = this;
	}

	public override enumConstructableTypes GetConstructableType()
	{
		return enumConstructableTypes.fortress;
	}

	/// <summary>
	/// The first block is spawned from a fixed identifier. When the clean-up setting is
	/// AllHeartStone or heartstone placement is off, a second item is looked up and queued one unit
	/// above the origin with no rotation. If that lookup fails, nothing extra is added.
	/// </summary>
	public override void InitialiseOptionalStage1p5SpawnDefaultBlocks()
	{
		SpawnInitialBlock(new Guid("382a7650-2231-4867-96e4-8d97242a4741"));
		ConstructableCleanUp constructableCleanUp = InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUp;
		if (constructableCleanUp == ConstructableCleanUp.AllHeartStone || InstanceSpecification.i.Header.CommonSettings.HeartstonePlacement == HeartStonePlacement.Off)
		{
			ItemDefinition itemDefinition = Configured.i.Get<ModificationComponentContainerItem>().Find(new Guid("6a7c1ad1-21e5-4b2e-bf04-cc08d639313c"), out bool found);
			if (found)
			{
				Block block = itemDefinition.SpawnBlock();
				UninitialisedBlocks.Add(new UninitialisedBlock(block, Vector3i.up, Quaternion.identity, alive: true, Assets.Scripts.SpawnInstructions.None));
			}
		}
	}

	/// <summary>
	/// Nudges the construct along the given direction at 5 units per second of frame time and posts
	/// an info message on every call.
	/// </summary>
	public override void ShiftToStayOnMap(Vector3 normalisedDirectionToStayOnMap, float magnitudeOfProblem)
	{
		MainThreadPosition += normalisedDirectionToStayOnMap * Time.deltaTime * 5f;
		InfoStore.Add(_locFile.Get("Info_PushedBackIn", "<color=red>{0} is out of the bounds of the map and being pushed back in! </color>", toLower: true), GetName());
	}

	public override void FixedUpdate(ITimeStep dt)
	{
		if (Destroyed)
		{
			return;
		}
		base.FixedUpdate(dt);
		// Nothing below runs during the first second of game time, nor on clients.
		if ((double)Time.time < 1.0)
		{
			return;
		}
		if (Net.IsClient)
		{
			return;
		}
		int count = iBlockTypeStorage.FortressTurbinesStore.Count;
		// Base cost is mass times powerPerKgPerFixedStep times 0.025; for 2000 kg that is 2000 ×
		// 20 × 0.025 = 1000.
		float powerNeeded = (float)(double)base.PartPhysicsRestricted.TotalMassInterface.TotalMass.UnitySimulationMass * powerPerKgPerFixedStep * 0.025f;
		float height = base.PartPhysics.TotalMass.GCOM.y;
		// This is the lowest block point minus a 3-unit margin. If the terrain sits above it, the
		// construct is lifted by the difference. For example, with position y 50 and a
		// lowest-block offset of -10 the point is 37, so terrain at 40 lifts the construct by 3.
		float minWorldHeight = MainThreadPosition.y + AllBasicsRestricted.miny_ - 3f;
		float terrainAltitude = StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(base.PartPhysics.TotalMass.GCOM);
		if (!Net.IsClient)
		{
			if (terrainAltitude > minWorldHeight)
			{
				MainThreadPosition += new Vector3(0f, terrainAltitude - minWorldHeight);
				TransformShifted();
			}
		}
		// Height is counted from the terrain only when the terrain is above zero, and it never
		// goes below 0.
		if (terrainAltitude > 0f)
		{
			height = Mathf.Max(height - terrainAltitude, 0f);
		}
		// The factor is 0.25 at ground level and grows with the square of height measured in
		// 20-unit steps: 1.25 at height 20 and 4.25 at height 40.
		float heightFactor = 0.25f + height / 20f * (height / 20f);
		powerNeeded *= heightFactor;
		float shortfall;
		if (count > 0)
		{
			float shortfallSoFar = 0f;
			// Each turbine is asked for an equal share plus whatever the previous turbine could
			// not supply. The last return value is therefore the total shortfall. With no
			// turbines, the whole need counts as shortfall.
			foreach (FortressTurbine turbine in iBlockTypeStorage.FortressTurbinesStore.Blocks)
			{
				shortfallSoFar = turbine.UsePowerToStayAloft(powerNeeded / (float)count + shortfallSoFar);
			}
			shortfall = shortfallSoFar;
		}
		else
		{
			shortfall = powerNeeded;
		}
		float damageThisStep = shortfall * damagePerPowerLossPerSecond * Time.deltaTime;
		accumulatedDamage += damageThisStep;
		if (!(accumulatedDamage >= 100f))
		{
			return;
		}
		// The whole accumulated amount is packed into one damage description, and the accumulator
		// is cleared before that damage is applied.
		MiscSimpleDamageDescription descr = new MiscSimpleDamageDescription(GetGunnerReward(), accumulatedDamage, 1f);
		accumulatedDamage = 0f;
		// Damage goes to random living blocks until the description's potential is used up or no
		// block is alive. If a pick is null, dead or named Sky Fortress Turbine, the method
		// returns at once and the warning below is skipped.
		while (descr.DamagePotential > 0f && AllBasicsRestricted.GetNumberAliveBlocks() >= 1)
		{
			Block randomBlock = AllBasicsRestricted.AliveAndDead.GetRandomBlock((Block t) => t.IsAlive);
			if (randomBlock != null && randomBlock.IsAlive && !randomBlock.Name.Equals("Sky Fortress Turbine", StringComparison.InvariantCultureIgnoreCase))
			{
				randomBlock.ApplyDamage(descr);
				continue;
			}
			return;
		}
		// The warning only reaches the player whose team owns this fortress.
		if (GetTeam() == GAME_STATE.MyTeam)
		{
			InfoStore.Add(_locFile.Get("Info_FortressIsTakingDamage", "Your fortress is taking damage because the turbines have run out of power!", toLower: true));
		}
	}

	/// <summary>
	/// True if any controller block's data type is the fortress controller mode.
	/// </summary>
	public bool HasFortressController()
	{
		return iBlockTypeStorage.ControllerStore.Blocks.Any((ConstructableController t) => (enumConstructableControllerModes)t.Data.Type == enumConstructableControllerModes.fortress);
	}

	public override void MoveFortress(Vector3 direction)
	{
		if (_movedThisFrame != GameTimer.Instance.FrameCounter)
		{
			_movedThisFrame = GameTimer.Instance.FrameCounter;
			new MoveRotateCallback(this).Enqueue(direction, 0f);
		}
	}

	public override void SpinFortress(float dir)
	{
		if (_spunThisFrame != GameTimer.Instance.FrameCounter)
		{
			_spunThisFrame = GameTimer.Instance.FrameCounter;
			new MoveRotateCallback(this).Enqueue(Vector3.zero, dir);
		}
	}

	/// <summary>
	/// Asks the turbines for mass × 5 × fixed step time, split and chained the same way as in
	/// FixedUpdate. It returns true whenever at least one turbine exists, whatever shortfall
	/// remains, and false when there are none, which blocks the move.
	/// </summary>
	private bool UseFortressPowerToMove()
	{
		int count = iBlockTypeStorage.FortressTurbinesStore.Count;
		float powerPerKg = 5f;
		float powerNeeded = (float)(double)base.PartPhysicsRestricted.TotalMassInterface.TotalMass.UnitySimulationMass * powerPerKg * GameTimer.Instance.FixedDeltaTimeCache;
		float shortfall = 0f;
		if (count > 0)
		{
			foreach (FortressTurbine turbine in iBlockTypeStorage.FortressTurbinesStore.Blocks)
			{
				shortfall = turbine.UsePowerToStayAloft(powerNeeded / (float)count + shortfall);
			}
			return true;
		}
		return false;
	}

	public class MoveRotateCallback : CallbackWithObjects<Fortress, Vector3, float>
	{
		public MoveRotateCallback(Fortress obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Movement and rotation each draw power separately, so a call carrying both charges the
		/// turbines twice. Position moves by dir times the fixed step, and yaw turns by rotation ×
		/// fixed step × 10 in local space.
		/// </summary>
		protected override void ApplyTo(Fortress obj, Vector3 dir, float rotation)
		{
			if (dir != Vector3.zero && obj.UseFortressPowerToMove())
			{
				obj.MainThreadPosition += dir * Time.fixedDeltaTime;
			}
			if (rotation != 0f && obj.UseFortressPowerToMove())
			{
				obj.GameObject.MainThreadRotate(0, rotation * GameTimer.Instance.FixedDeltaTimeCache * 10f, 0, Space.Self);
			}
		}
	}
}
