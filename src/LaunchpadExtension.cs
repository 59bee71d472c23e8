/*
 * Base class for blocks attached to a launch pad, such as gantries and hatches. When a feeler
 * passes down through one of these blocks, the block registers itself. Gantries fill their empty
 * slots and join the feeler's gantry list, hatches become the feeler's hatch, and every such block
 * takes the feeler's last launch pad as its own. Tooltips and extra-info loading are passed to the
 * component container when the block implements IGantry.
 */
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Missiles;

public abstract class LaunchpadExtension : MissileBlockComponent
{
	public override void FeelerFlowDown(MissileFeeler feeler)
	{
		base.FeelerFlowDown(feeler);

		IGantry iGantry;
		if ((iGantry = this as IGantry) != null)
		{
			// Empty slots are filled before the gantry is added, so the feeler collects gantries
			// whose slots all have a module type.
			iGantry.Components.FillMissingComponents();
			feeler.gantries.Add(iGantry);
		}

		HatchAbstract hatch;
		if ((hatch = this as HatchAbstract) != null)
		{
			feeler.hatch = hatch;
		}

		// Taken from the feeler even when it is null, which leaves the block without a launch pad.
		LaunchPad = feeler.lastLaunchPad;
	}

	public LaunchpadAbstract LaunchPad { get; private set; }

	public override void Secondary(Transform T)
	{
		// When a launch pad is attached, the secondary action goes to it instead of the base block
		// behaviour.
		if (LaunchPad)
		{
			LaunchPad?.Secondary(T);
		}
		else
		{
			base.Secondary(T);
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);

		// Reload bars come first, and then, for gantries only, the component list and launch data.
		LaunchPad?.AppendReloadBars(tip);

		IGantry gantry;
		if ((gantry = this as IGantry) != null)
		{
			gantry.Components.AppendToolTip(tip);
			LaunchPad?.AppendLaunchData(tip);
		}
	}

	public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
	{
		// The base reads its part of the package first; the container then reads its module types
		// and values from the same package, so this order follows the data layout.
		base.SetExtraInfo(v);

		IGantry gantry;
		if ((gantry = this as IGantry) != null)
		{
			gantry.Components.Load(v);
		}
	}

	protected override bool CheckAccessToFeeler(MissileFeeler Feeler)
	{
		// Any block may join a feeler that has no launch pad yet; otherwise the block must face
		// the same local forward as that launch pad.
		if (Feeler.lastLaunchPad == null)
		{
			return true;
		}
		return LocalForward == Feeler.lastLaunchPad.LocalForward;
	}
}
