/*
 * Force source whose blueprint lives on disk in the gamestate folder under an external index.
 * Nothing is loaded at construction. GetBlueprint reads from disk on every call and overlays
 * ForceData's ZENLELIX state, and Spawn builds from that load. GetResourceCost loads once and
 * caches the result, and CheckIsValid checks file existence once and caches the answer.
 */
using System;
using Assets.Scripts;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using SeltaVel.Ftd.Fleets.Forces;
using SeltaVel.Ftd.Persistence.Inits;
using UnityEngine;
using Ftd.Files.In_Game_Methods;

public class ForceUnloadedSource : AbstractForceSource
{
	public ForceUnloadedSource(int index, ForceData data) : base(data)
	{
		this.Data.ExternalIndex = index;
		AdvLogger.LogInfo(string.Format("{0} is unloaded source with external index {1}", data.Name, index), LogOptions.OnlyWriteToLog);
	}

	public override MainConstruct Spawn(Vector3d universePosition, Quaternion r, ObjectId team, Force f, NetworkViewID nvid)
	{
		Blueprint blueprint = this.GetBlueprint();
		// A failed load, or a blueprint with ItemNumber 0, returns null instead of a construct, so
		// callers must handle a null spawn.
		if (blueprint == null || blueprint.ItemNumber == 0)
		{
			return null;
		}
		// Taken after the load check, so the override is only consumed when a spawn actually
		// happens.
		SpawnInstructions spawnInstruction = base.GetSpawnInstruction(SpawnInstructions.MaintainState);
		return new BlueprintInitialisation
		{
			ForceAdjuster = new PutInForce(f),
			NetViewSetter = new SetNvid(nvid)
		}.Run(new BlueprintPositioning(universePosition, r), new Blueprint2Construct(blueprint, spawnInstruction), team);
	}

	public override Blueprint GetBlueprint()
	{
		Blueprint blueprint = FileManagerMaker.CreateBlueprintFileModelSaver(Get.ProfilePaths.GamestateDir().ToString()).Load(this.ExternalIndex);
		if (blueprint != null)
		{
			blueprint.ZENLELIX.CopyFrom(this.Data.ZENLELIX.ZENLELIX);
		}
		else
		{
			AdvLogger.LogError(string.Format("Failed to load blueprint for {0} from disk. We expected it to be in ExternalIndex {1} in the save folder, but it was not. The force will be deleted.", this.Data.Name, this.ExternalIndex), LogOptions.PopUp | LogOptions.File);
		}
		return blueprint;
	}

	public override ForceSource Type
	{
		get
		{
			return ForceSource.UnloadedFile;
		}
	}

	public override ResourcePacket GetResourceCost(ValueQueryType queryType)
	{
		// Only a successful load is cached. After a failure, every call goes back to disk, logs
		// again and returns a zero cost.
		if (this._cachedBp == null)
		{
			this._cachedBp = this.GetBlueprint();
		}
		if (this._cachedBp != null)
		{
			return this._cachedBp.CalculateResourceCost(queryType);
		}
		return new ResourcePacket(0f);
	}

	public override bool CheckIsValid()
	{
		// The existence result is fixed after the first call, so a file written or removed later
		// is not noticed.
		if (!this._existsCheck)
		{
			this._existsCheck = true;
			this._exists = FileManagerMaker.CreateBlueprintFileModelSaver(Get.ProfilePaths.GamestateDir().ToString()).Exists(this.ExternalIndex);
			if (this._exists)
			{
				AdvLogger.LogInfo(string.Format("CheckIsValid passed for {0} {1}", this.Data.Name, this.ExternalIndex), LogOptions.File);
			}
			else
			{
				AdvLogger.LogInfo(string.Format("CheckIsValid failed for {0} {1}", this.Data.Name, this.ExternalIndex), LogOptions.PopUp | LogOptions.File);
			}
		}
		return this._exists;
	}

	private bool _exists;

	private bool _existsCheck;

	private Blueprint _cachedBp = null;
}
