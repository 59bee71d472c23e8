/*
 * Base class for AI blocks that hook into a mainframe node. On start it resets orientation when
 * the block's group info asks it to match the core block. On secondary interaction it opens the
 * mainframe UI, and it builds the tooltip lines that only appear once the block is linked.
 * Subclasses set ConnectionType and override AppendToolTip, reusing AppendCommonLines with their
 * own flags.
 */
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;


public abstract class AIComponent : BlockComponent<AiNode,AiFeeler,AiConnectedTypeInfo>
{
	/// <summary>
	/// Each subclass declares its own static _locFile with the same name. This one reads the
	/// AI_Component file, and AppendCommonLines always uses it because that method binds to this
	/// class's field at compile time.
	/// </summary>
	public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("AI_Component");
	public override void ComponentSubClassStart()
	{
		// When the flag is off, LocalRotation is left as placed.
		if (item.Code.GroupConnectionInfo.MatchCoreBlockOrientation)
		{
			this.LocalRotation = Quaternion.identity;
		}
	}

	public override void Secondary(Transform T)
	{
		// An unlinked block does nothing on secondary interaction, since there is no node to open.
		if (this.LinkedUp)
		{
			SeltaVel.Ai.AiUiBuilder.LaunchUi(this.Node, GuiActivateType.PrimaryActive, null);
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		// Both flags are false, so plain subclasses get the connected line and the Q hint, but
		// neither the GPP lines nor the missing-manoeuvre warning.
		this.AppendCommonLines(tip, 500, false, false);
	}

	protected void AppendCommonLines(ProTip tip, int width = 500, bool includeGpp = false, bool includeManeouvre = false)
	{
		// Every line below depends on Node, so an unlinked block adds nothing here.
		if (LinkedUp)
		{
			tip.SetSpecial(UniqueTipType.Connected, new ProTipSegment_TextAdjustable(width, _locFile.Format("Tip_Connected", "<<Connected>> to Mainframe, callsign \"{0}\"", Node.Name)));
			if (includeGpp)
			{
				Node.AddGppToInteractionReturn(tip, width);
			}
			SeltaVel.Ai.Modules.Manoeuvre.IManoeuvre manoeuvre;
			// The && short-circuits, so the selected manoeuvre is only looked up when
			// includeManeouvre is true. The warning appears only when that lookup reports none.
			if (includeManeouvre && !Node.Master.Pack.GetSelectedManoeuvre(out manoeuvre))
			{
				tip.Add(Position.Unique2, _locFile.Get("Tip_AiHasNoManoeuvreRoutine", "AI has <!no manoeuvre!> routine and therefore can only control weapons and <!cannot control movement!>"));
			}
			tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToAdjust", "Press <<Q>> to adjust the behaviours and settings of the mainframe."));
		}
	}
}
