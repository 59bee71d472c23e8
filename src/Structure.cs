/*
 * Main construct type for structures. It reports itself as a structure and spawns a
 * StructureGameObject body, or a dummy vehicle body under unit testing. It seeds one of two
 * starting blocks chosen from the instance settings, and it leaves map shifting and network
 * serialisation empty.
 */
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.PlayerProfiles;
using UnityEngine;

public class Structure : MainConstruct
{
	public override void CONSTRUCT(Force force, IGlobalPosition globalPosition, CreatorDetails details)
	{
		base.CONSTRUCT(force, globalPosition, details);
	}

	public override void SpawnGameObject(IGlobalPosition globalPosition)
	{
		if (!Constants.Get.IsUnitTesting)
		{
			// The body gets both links so that code holding either AllConstruct or MainConstruct
			// can reach this construct.
			var structureGameObject = new GameObject().AddComponent<StructureGameObject>();
			structureGameObject.SetFrame(globalPosition);
			structureGameObject.AllConstruct = this;
			structureGameObject.MainConstruct = this;
			MainGameObject = structureGameObject;
			GameObject = structureGameObject;
		}
		else
		{
			DummyVehicleGameObject dummyVehicleGameObject = new DummyVehicleGameObject();
			dummyVehicleGameObject.SetFrame(globalPosition);
			GameObject = dummyVehicleGameObject;
			MainGameObject = dummyVehicleGameObject;
			GameObject.AllConstruct = this;
			dummyVehicleGameObject.MainConstruct = this;
		}
	}

	public override void InitialiseOptionalStage1p5SpawnDefaultBlocks()
	{
		// The first block id is used when clean-up is set to all heartstone or heartstone
		// placement is off; every other setting takes the second id.
		if (InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUp == ConstructableCleanUp.AllHeartStone ||
		    InstanceSpecification.i.Header.CommonSettings.HeartstonePlacement == HeartStonePlacement.Off)
		{
			SpawnInitialBlock(new System.Guid("6a7c1ad1-21e5-4b2e-bf04-cc08d639313c"));
		}
		else
		{
			SpawnInitialBlock(new System.Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"));
		}
	}

	public override void InitialiseStage2(MiscDataSerialisation data, ConfigurationManagerComponentLinker linker)
	{
		base.InitialiseStage2(data, linker);
	}

	public override enumConstructableTypes GetConstructableType()
	{
		return enumConstructableTypes.structure;
	}

	/// <summary>
	/// Empty, so a structure is never moved back toward the map.
	/// </summary>
	public override void ShiftToStayOnMap(Vector3 normalisedDirectionToStayOnMap, float magnitudeOfProblem)
	{
	}

	public void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
	{
	}
}
