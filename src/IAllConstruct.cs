/*
 * Extends IAllConstructBlock with an initialisation state and with change notifications for blocks
 * added or repaired and for blocks damaged or removed. It also adds full module handles, such as
 * AllBasics typed as IAllBasics instead of the restricted view.
 */
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Modding;
using SeltaVel.Ftd.Constructs.Modules.All.PartPhysics;
using SeltaVel.Common.Vibrations;
using SeltaVel.Common.Overlaps;
using UnityEngine;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Modding.Types;

public interface IAllConstruct : IAllConstructBlock, ICastableParent, ICastableEntity, IOverlapObject
{
	enumConstrutableInitialisationState InitialisationState { get; }

	void ChangeWhenBlockAddedOrRepaired(Block B, bool repaired);

	void ChangeWhenBlockDamagedOrRemoved(Block B, bool permanentlyRemoved);

	AllMultiplayer MP { get; }

	IAllBasics AllBasics { get; }

	IExtraInfo ExtraInfo { get; }

	IPartPhysics PartPhysics { get; }

	IVibration Vibration { get; }
}
