/*
 * Extends IAllBasicsRestricted with calls that change a construct. These cover adding,
 * initialising and repairing blocks and adding and initialising sub-constructs. Placement is
 * checked through CanIPlaceHere, which returns a CanIPlaceResult rather than a bool.
 */
using System.Collections.Generic;
using SeltaVel.Modding;
using UnityEngine;
using SeltaVel.Core.Types;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Constructs.Modules.All.Damage;
using SeltaVel.Modding.Types;

public interface IAllBasics : IAllBasicsRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
	/// <summary>
	/// Reports the outcome as a bool; isPlacedAsAPrefab defaults to false.
	/// </summary>
	bool AddBlock(Block B, Vector3i LP, Quaternion LR, int colorIndex, bool isPlacedAsAPrefab = false);

	void FinalInitalisationOfBlocks();

	void InitialiseBlocksInConstructable(List<UninitialisedBlock> blocks, IExtraInfo extraInfo, ConfigurationManagerComponentLinker linker);

	void Repaired(Block B);

	bool AddSubConstructable(SubConstruct B, Vector3i LP, Quaternion LR, int colorIndex);

	void InitialiseSubConstructable(SubConstruct SC, Vector3i localPosition, Quaternion localRotation, MiscDataSerialisation data, ConfigurationManagerComponentLinker linker, bool startingBlockSpawn, int colorIndex);

	/// <summary>
	/// Both optional flags default to true; a caller must pass false explicitly to turn either one
	/// off.
	/// </summary>
	CanIPlaceResult CanIPlaceHere(Vector3i AP, Quaternion buildRotation, ItemDefinition item, bool returnTrueIfNoBlocksAlive = true, bool allowDisablingOfConnectionRules = true);
}
