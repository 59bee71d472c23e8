/*
 * Heavy L-size launch pad with one missile tube. The tube can be mirrored to the other side
 * through the item's "Mirror" variable. Each side exposes two connection points, and the second
 * point on the up and down sides moves with the mirroring.
 */
using System.Collections.Generic;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Missiles;
using UnityEngine;

public class LaunchpadLargeHeavy : LaunchpadAbstract
{
	public bool Mirrored;

	protected override MissileConnectionTypes LauncherConnectionType
	{
		get
		{
			return MissileConnectionTypes.MissilesL;
		}
	}

	public override MissileSize Size
	{
		get
		{
			return MissileSize.L;
		}
	}
	public override bool IsLight
	{
		get
		{
			return false;
		}
	}

    public override void ItemSet()
	{
        // Read before base.ItemSet runs, so Mirrored is already set for anything the base does
        // during it.
        Mirrored = item.Code.Variables.GetBool( "Mirror", false );

		base.ItemSet();
	}

	protected override List<MissileTube> GetMissileTubes()
	{
		// The single tube sits at x = 0.5, or at -0.5 when mirrored, and half a unit up.
		return new List<MissileTube>() { new MissileTube(this, new Vector3(Mirrored ? -0.5f : 0.5f, 0.5f, 0.0f), 0) };
	}

	protected override bool CheckAccessToFeeler(MissileFeeler Feeler)
	{
		// Accepts every feeler, without the forward-direction check used by launch pad extensions.
		return true;
	}

	public override Vector3i LeftConnectionPoint(int i, out int count)
	{
		// Every side reports two points. Index 0 gives the neighbouring block position, and any
		// other index gives that position shifted by one unit.
		count = 2;

		if (i == 0)
		{
			return LocalPosition - LocalRight * item.SizeInfo.LeftJumpToNextBlock;
		}
		else
		{
			// On the left and right sides, the second point is one step up.
			return LocalPosition - LocalRight * item.SizeInfo.LeftJumpToNextBlock + LocalUp;
		}
	}

	public override Vector3i RightConnectionPoint(int i, out int count)
	{
		count = 2;

		if (i == 0)
		{
			return LocalPosition + LocalRight * item.SizeInfo.RightJumpToNextBlock;
		}
		else
		{
			return LocalPosition + LocalRight * item.SizeInfo.RightJumpToNextBlock + LocalUp;
		}
	}

	public override Vector3i DownConnectionPoint(int i, out int count)
	{
		count = 2;

		if (i == 0)
		{
			return LocalPosition - LocalUp * item.SizeInfo.DownJumpToNextBlock;
		}
		else
		{
			// On the down and up sides, the second point is one step to the right, or to the left
			// when mirrored, following the tube side.
			return LocalPosition - LocalUp * item.SizeInfo.DownJumpToNextBlock + (Mirrored ? -LocalRight : LocalRight);
		}
	}

	public override Vector3i UpConnectionPoint(int i, out int count)
	{
		count = 2;

		if (i == 0)
		{
			return LocalPosition + LocalUp * item.SizeInfo.UpJumpToNextBlock;
		}
		else
		{
			return LocalPosition + LocalUp * item.SizeInfo.UpJumpToNextBlock + (Mirrored ? -LocalRight : LocalRight);
		}
	}
}
