/*
 * Base class for gantry blocks that carry a ComponentContainer. At start, the block registers
 * itself as the container's change callback. During status checks, it warns when the force's
 * material or energy is below the governing block's firing threshold. When a component changes, it
 * asks its launch pad to regather components, drop those in invalid positions and rebuild the
 * missile mesh.
 */
using SeltaVel.Common.StatusChecking;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Ui.Tips;

public abstract class GantryAbstract : LaunchpadExtension, IGantry, IMxChanged
{
    /// <summary>
    /// Subclasses override this with their own container; GetTechInfo reads its Count for the
    /// module statement.
    /// </summary>
    public virtual ComponentContainer Components { get; }

    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

	static GantryAbstract()
	{
		_locFile = Loc.GetFile("Missile_GantryAbstract");
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo()
			.AddStatement(_locFile.Get("TechInfo_Connects", "Connects to other gantries", true))
			.AddStatement(_locFile.Format("TechInfo_ContainsModules", "Contains {0} missile modules (customisable)", Components.Count));
	}

    public override void ComponentStart()
    {
        base.ComponentStart();
        // The container only reports changes once this is assigned; before ComponentStart, its
        // change actions update slots without notifying anyone.
        Components.ChangeCallback = this;
    }

    public override void CheckStatus(IStatusUpdate updater)
	{
		base.CheckStatus(updater);

		// Without a node, only the base status checks apply.
		if (Node == null)
			return;
	
		if (null != Node.GoverningBlock)
		{
			// The fraction is scaled to a percentage before comparing; for example, a fraction of
			// 0.4 gives 40, which is below a threshold of 50 and flags the warning. The energy
			// check runs only when this ammo branch is not taken.
			if (Node.GoverningBlock.IsAmmoRestriction && this.MainConstruct.GetForce().Material.GetFraction() * 100 < Node.GoverningBlock.WeaponData.MinResorucePercentBeforeFiring)
			{
				updater.FlagWarning(this, _locFile.Get("Warning_NotEnoughMaterialToReload", "Not enough material to finish reloading", true));
			}
			else if (Node.GoverningBlock.IsEnergyRestriction && this.MainConstruct.GetForce().Energy.GetFraction() * 100 < Node.GoverningBlock.WeaponData.MinResorucePercentBeforeFiring)
			{
				updater.FlagWarning(this, _locFile.Get("Warning_NotEnoughEnergyToReload", "Not enough energy to finish reloading", true));
			}
		}
	}

    public void ComponentChanged()
    {
        // Order matters: components are gathered before invalid ones are removed, and the mesh is
        // built from the result. With no launch pad, none of the three calls runs.
        LaunchPad?.BlueprintBuilder.GatherComponents();
        LaunchPad?.BlueprintBuilder.RemoveComponentsFromInvalidPositions();
        LaunchPad?.BuildMissileMesh();
    }
}
