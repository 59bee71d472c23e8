/*
 * Block type that skips overlap checks, reports itself as a light block, never blocks propulsion,
 * and states in its tech info that it cannot be collided with.
 */
using SeltaVel.Blocks;
using SeltaVel.Effects;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class LightBlock : Block
{
	public override bool IgnoreOverlapCheck()
	{
		return true;
	}

	public override bool IsLightBlock()
	{
		return true;
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(LightBlock._locFile.Get("TechInfo_CannotCollide", "Cannot be collided with", true));
	}

	public override bool BlocksPropulsion(Block propulsionBlock)
	{
		return false;
	}

	public static ILocFile _locFile = Loc.GetFile("Blocks_LightBlock");
}
