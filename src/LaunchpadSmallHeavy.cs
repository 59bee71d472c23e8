/*
 * Heavy S-size launch pad holding four missiles, one tube in each quadrant. It is also a gantry
 * with an S-size container, and it rebuilds its own blueprint and mesh when a component changes.
 * Its tech info uses strings from its own localisation file.
 */
using SeltaVel.Ftd.Missiles;
using UnityEngine;
using System.Collections.Generic;
using SeltaVel.Localisation;
using SeltaVel.Ui.Tips;

public class LaunchpadSmallHeavy : LaunchpadAbstract, IGantry, IMxChanged
{
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

	static LaunchpadSmallHeavy()
	{
		// Loaded once in the static constructor, so every instance shares the same localisation
		// file.
		_locFile = Loc.GetFile("Missile_LaunchpadSmallHeavy");
	}

	protected override MissileConnectionTypes LauncherConnectionType
	{
		get
		{
			return MissileConnectionTypes.MissilesS;
		}
	}

	public override MissileSize Size
	{
		get
		{
			return MissileSize.S;
		}
	}

	public override bool IsLight
	{
		get
		{
			return false;
		}
	}

	protected override List<MissileTube> GetMissileTubes()
	{
		// The four tubes sit at ±0.25 in x and y, with indices 0 to 3 running through right-top,
		// left-top, right-bottom and left-bottom.
		return new List<MissileTube>() {
				new MissileTube(this, new UnityEngine.Vector3(0.25f, 0.25f, 0.0f), 0),
				new MissileTube(this, new UnityEngine.Vector3(-0.25f, 0.25f, 0.0f), 1),
				new MissileTube(this, new UnityEngine.Vector3(0.25f, -0.25f, 0.0f), 2),
				new MissileTube(this, new UnityEngine.Vector3(-0.25f, -0.25f, 0.0f), 3) };
	}

    public ComponentContainer Components { get; } = new ComponentContainer(90, MissileSize.S);

    public override void ComponentStart()
    {
        base.ComponentStart();
        // Registers the pad as its container's change callback once base start has run.
        Components.ChangeCallback = this;
    }

    public void ComponentChanged()
    {
        BlueprintBuilder.GatherComponents();
        BlueprintBuilder.RemoveComponentsFromInvalidPositions();
        BuildMissileMesh();
    }

    public override BlockTechInfo GetTechInfo()
    {
        // Builds a new tech info without calling the base version, listing two localised
        // statements with their fallback English text.
        return new BlockTechInfo()
            .AddStatement(_locFile.Get("TechInfo_ConnectsForwards", "Connects forwards to missile blocks", true))
            .AddStatement(_locFile.Get("TechInfo_Supports4Missiles", "Supports 4 missiles per launch pad", true));
    }
}
