/*
 * Base class for AI cards. Its tooltip shows an error while the card is not linked. On feeler flow
 * it turns the card mesh to face along the feeler's array direction, then calls CardFlowDown,
 * which subclasses override.
 */
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AICard : AIComponent
{
	public static ILocFile _locFile = Loc.GetFile("AI_Card");

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		if (!LinkedUp)
		{
			tip.SetSpecial(UniqueTipType.Error, new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_NotConnected", "<!Not connected!>. Cards connect onto the side of card slots.", true)));
		}
	}

	protected override int ConnectionType => 2;

	public override void FeelerFlowDown(AiFeeler feeler)
	{
		Vector3 upwards = Vector3.up;
		// LookRotation needs an up vector that is not parallel to the look direction, so forward
		// replaces up when the direction has a vertical part. A further 90 degree turn about Y
		// follows.
		if (feeler.ArrayDirection.y != 0)
		{
			upwards = Vector3.forward;
		}
		ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.LookRotation((Vector3)feeler.ArrayDirection, upwards) * Quaternion.Euler(0f, 90f, 0f));
		CardFlowDown(feeler);
	}

	public virtual void CardFlowDown(AiFeeler feeler)
	{
	}
}
