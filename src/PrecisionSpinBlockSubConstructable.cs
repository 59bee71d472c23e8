/*
 * Drives a spinner sub-construct from its precision spin block. After initialisation, each fixed
 * step turns the block's rate control value into a global angular velocity, which
 * GetAngularVelocity reports.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Blocks;
using UnityEngine;

public class PrecisionSpinBlockSubConstructable : SubConstruct
{
	public float lastY;

	public float lastX;

	public float lastZ;

	public float angularRateX;

	public float angularRateY;

	public float angularRateZ;

	public override void InitialiseOptionalStage1p5SpawnDefaultBlocks()
	{
		// Falls back to Guid.Empty when the item has no active block link.
		SpawnInitialBlock(Item.ActiveBlockLink.Reference?.Guid ?? Guid.Empty);
		GetActiveBlock();
	}

	public override enumSubConstructableTypes GetSubConstructableType()
	{
		return enumSubConstructableTypes.Spinner;
	}

	public override Vector3 GetAngularVelocity()
	{
		return new Vector3(angularRateX, angularRateY, angularRateZ);
	}

	public override void FixedUpdate(ITimeStep dt)
	{
		if (Destroyed)
		{
			return;
		}
		base.FixedUpdate(dt);
		// Before initialisation the previous rates are kept.
		if (InitialisationState != enumConstrutableInitialisationState.initialised)
		{
			return;
		}
		if (ActiveBlock != null)
		{
			PrecisionSpinBlock precisionSpinBlock = ActiveBlock as PrecisionSpinBlock;
			// The default and rotatablebackwards modes report no spin.
			if ((enumSpinBlockMode)precisionSpinBlock.P.Mode == default(enumSpinBlockMode) || (enumSpinBlockMode)precisionSpinBlock.P.Mode == enumSpinBlockMode.rotatablebackwards)
			{
				angularRateX = 0f;
				angularRateY = 0f;
				angularRateZ = 0f;
				return;
			}
			// The rate lies along the local y axis and is negated in continuousbackwards mode
			// before being converted to global axes.
			Vector3 position = new Vector3(0f, precisionSpinBlock.RateControl.ControlValueNow, 0f);
			if ((enumSpinBlockMode)precisionSpinBlock.P.Mode == enumSpinBlockMode.continuousbackwards)
			{
				position.y = 0f - position.y;
			}
			Vector3 globalRate = SafeLocalDirectionToGlobalDirection(position);
			angularRateX = globalRate.x;
			angularRateY = globalRate.y;
			angularRateZ = globalRate.z;
		}
		else
		{
			angularRateX = 0f;
			angularRateY = 0f;
			angularRateZ = 0f;
		}
	}

	/// <summary>
	/// Each collision check also flags the spin block's overlap for reset.
	/// </summary>
	public override void UpdateCollisionCheck()
	{
		base.UpdateCollisionCheck();
		if (ActiveBlock != null)
		{
			(ActiveBlock as PrecisionSpinBlock).Overlap.ResetNeeded = true;
		}
	}
}
