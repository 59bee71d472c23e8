/*
 * Wing block contract that joins the block, alive and flag-state interfaces and adds a center of
 * lift in both vehicle and world space plus shared WingCommon data.
 */
using SeltaVel.Common.StatusChecking;
using SeltaVel.Ftd.Constructs.Modules.All.Wings;
using UnityEngine;

public interface IWing : IBlock, IAlive, IFlagState
{
	Vector3 CenterOfLiftInVehicleSpace { get; }

	Vector3 CenterOfLiftInGameWorldSpace { get; }

	WingCommon Common { get; }
}
