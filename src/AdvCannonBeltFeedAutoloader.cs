/*
 * Autoloader variant whose rack is a belt-feed model with clips connecting only through its top
 * face. ComponentStart builds that model with the reload delay from BeltFedData and hooks a change
 * action so later edits of the delay, from SetParameters1 or the window that Secondary opens,
 * reach the model. The tooltip replaces the inherited one entirely and adds firing-cycle,
 * loading-cycle and uptime figures from the belt-feed model. Death handling, scheduling and feeler
 * flow are inherited from the base autoloader.
 */
using SeltaVel.Blocks.AdvCannonComponents.Shell_Model;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Core.Types;

public class AdvCannonBeltFeedAutoloader : AdvCannonAutoloader
{
	/// <summary>
	/// Hides the base class's _locFile, so members written here read the belt-feed file while
	/// inherited members keep reading the base one.
	/// </summary>
	public static ILocFile _locFile;

	public BeltfedData BeltFedData
	{
		get;
		set;
	} = new BeltfedData(8159u);


	public override ShellRackData ShellRackData
	{
		get;
		set;
	} = new ShellRackData(28u);


	static AdvCannonBeltFeedAutoloader()
	{
		_locFile = Loc.GetFile("APS_BeltFeedAutoloader");
	}

	public override void ItemSet()
	{
		base.ItemSet();
		LengthCapacity = item.Code.Variables.GetFloat("LengthCapacity");
	}

	public override void ComponentStart()
	{
		// The delay is copied once here; the change action below keeps the model updated
		// afterwards.
		ShellRackModel = new BeltFeedShellRackModel(ShellRackData, LengthCapacity, false)
		{
			TimeBeforeReload = BeltFedData.TimeBeforeReload.Us
		};
		// callNow is false since the model already holds the current value; the cast relies on
		// ShellRackModel still being the belt-feed model built above.
		BeltFedData.TimeBeforeReload.SetChangeAction(delegate(float f, float fold, ChangeFunctionCallType type)
		{
			((BeltFeedShellRackModel)ShellRackModel).TimeBeforeReload = f;
		}, callNow: false);
	}

	public override void CheckStatus(IStatusUpdate updater)
	{
		base.CheckStatus(updater);
		// Flagged as an error once a node exists and the model counts no containers.
		if (Node != null && ShellRackModel.ContainerCount == 0)
		{
			updater.FlagError(this, _locFile.Get("Error_NoClipsAttached", "No clips attached"));
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		// base.AppendToolTip is not called, so nothing from the base classes' tooltips is added.
		int size = 400;
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Beltfed Autoloader"), _locFile.Get("SpecialDescription", "Only has clips on the top face and once it has begun firing it will not reload until the clip is empty. Once reloading it cannot fire until the clip is full."));
		if (Node != null)
		{
			ShellModel shellModel = ShellRackModel.LoadedShell ?? ShellRackModel.PeekNextShell();
			float materialCost = ShellRackModel.TotalShellMaterialCost();
			tip.Add(Position.Follows, new ProTipSegment_Text(size, _locFile.Format("Tip_ShellsLoaded", "Shells loaded: <<{0}/{1}>> (<<{2}>> materials)", ShellRackModel.ShellCount, ShellRackModel.ShellCapacity, materialCost.R1())));
			if (shellModel != null)
			{
				tip.Add(Position.Follows, new ProTipSegment_Text(size, _locFile.Format("Tip_LoadingTime", "Loading time: <<{0}s>>", (shellModel.Propellant.ReloadTime * ShellRackModel.LoadingTimeFactor).R2())));
			}
			// Shows the model's LoadingTimeFactor directly; e.g. 0.8 shows 80.
			tip.Add(Position.Follows, new ProTipSegment_Text(size, _locFile.Format("Tip_LoadingTimeModifier", "Loading time modifier: <<{0}%>>", (100f * ShellRackModel.LoadingTimeFactor).R0())));
			// Cycle figures need both a shell to measure and the belt-feed model type.
			if (shellModel != null && ShellRackModel is BeltFeedShellRackModel beltFeedShellRackModel)
			{
				tip.Add(Position.Follows, new ProTipSegment_Text(size, _locFile.Format("Tip_FiringCycleLength", "Firing cycle length: <<{0}s>>", beltFeedShellRackModel.FiringCycleLength(shellModel).R1())));
				tip.Add(Position.Follows, new ProTipSegment_Text(size, _locFile.Format("Tip_LoadingCycleLength", "Loading cycle length: <<{0}s>>", beltFeedShellRackModel.LoadingCycleLength(shellModel).R1())));
				tip.Add(Position.Follows, new ProTipSegment_Text(size, _locFile.Format("Tip_Uptime", "Uptime: <<{0}%>>", (100f * beltFeedShellRackModel.UptimeFraction(shellModel)).R1())));
			}
			ProTipSegment_LinesOfText proTipSegment_LinesOfText = new ProTipSegment_LinesOfText(400);
			tip.Add(Position.Follows, proTipSegment_LinesOfText);
			// The extra state line is added only when the model returns non-empty text.
			string stateString = ShellRackModel.GetStateString();
			if (!string.IsNullOrEmpty(stateString))
			{
				proTipSegment_LinesOfText.AddExtraLine(stateString);
			}
		}
		tip.SetSpecial_Interaction(_locFile.Get("Tip_ModifyTimeBeforeReload", "Press <<Q>> to modify the time before reload"));
	}

	public override void TagFeelerConnectRules(IConnectionTypes feeler)
	{
		base.TagFeelerConnectRules(feeler);
		// Connection type 1 is allowed on the upward face and refused on every other face, which
		// keeps clips to the top.
		if (feeler.LocalOutDirection == Vector3i.up)
		{
			feeler.SetConnection(1);
		}
		else
		{
			feeler.SetNoConnection(1);
		}
	}

	public override void SetParameters1(Vector4 parameters)
	{
		// Only the x component is used, written into the reload delay so its change action updates
		// the model.
		BeltFedData.TimeBeforeReload.Us = parameters.x;
	}

	public override void Secondary(Transform T)
	{
		// The settings window opens only when the block is linked into a cannon.
		if (LinkedUp)
		{
			new BeltfedUi(this).ActivateGui(GuiActivateType.BlockButton);
		}
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to a gauge increaser, cooler or APS firing piece, and must have at least one clip to work.");
	}
}
