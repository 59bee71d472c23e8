/*
 * A controllable block whose response to complex controller inputs is shaped by a governor module.
 * BlockStart points the governor at the subclass's AssessResponse. StateChanged hands the governor
 * to the construct's restricted controls. PowerScale reads and writes straight through to the
 * governor's own power scale.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public abstract class BlockWithControlAndGovernedVariable : BlockWithControl
{
	/// <summary>
	/// Holds no value of its own, so assigning a new Responder also changes what this property
	/// reports.
	/// </summary>
	public float PowerScale
	{
		get
		{
			return Responder.PowerScale.Us;
		}
		set
		{
			Responder.PowerScale.Us = value;
		}
	}

	public AdvRespondingModuleVariableGoverner Responder { get; set; } = new AdvRespondingModuleVariableGoverner(742U);

	protected abstract void AssessResponse(ISectorTimeStep dt, float f);

	public override void BlockStart()
	{
		base.BlockStart();
		Responder.ConfigureAdvanced(this, AssessResponse, 0f, -1f, 1f, 0.5f);
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		MainConstruct.ControlsRestricted.AddRemove(change, new RespondingModule[]
		{
			Responder
		});
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToAdjust", "Press <<Q>> to adjust how this block responds, and it's complex controller inputs"));
	}

	public static ILocFile _locFile = Loc.GetFile("Base_BlockWithControlAndGovernedVariable");
}
