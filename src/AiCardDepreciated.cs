/*
 * A routine card that, after the base card flow, adds one to the master pack's available routine
 * count on each flow. Its tooltip uses the name and description keys from AICard's loc file.
 */
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AiCardDepreciated : AICard
{
	public override void CardFlowDown(AiFeeler feeler)
	{
		base.CardFlowDown(feeler);
		base.Node.Master.Pack.RoutineAvailability.Available++;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(AICard._locFile.Get("SpecialName", "AI routine card", true), AICard._locFile.Get("SpecialDescription", "Allows the use of more AI behaviour, manoeuvre and additional routines.", true));
	}
}
