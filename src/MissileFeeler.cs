/*
 * Feeler for missile networks. It carries the last launchpad and hatch met, the gantries gathered
 * so far and a tube rotation that stays empty until set.
 */
using System.Collections.Generic;


using UnityEngine;

using SeltaVel.Core.Logger;
using SeltaVel.Modding;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Ftd.Missiles;

public sealed class MissileFeeler : GenericFeeler<MissileNode>
{
	public MissileFeeler(MissileNode sender) : base(sender)
	{
	}

	public LaunchpadAbstract lastLaunchPad;

	public HatchAbstract hatch;

	public List<IGantry> gantries = new List<IGantry>();

	public Quaternion? missileTubeRotation = new Quaternion?();
}
