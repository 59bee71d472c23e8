/*
 * A card slot that counts itself on its node during feeler flow and sets which connection types
 * each face's feeler takes. Faces along the slot's axis take only type 2, the other faces take
 * types 1, 0 and 3, and every face takes type 6. The LeftRight item variable moves that axis from
 * forward and back to right and left, and leaves out the 90 degree mesh turn.
 */
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AICardSlot : AIComponent
{
	private bool isLeftRight = false;

	public static ILocFile _locFile = Loc.GetFile("AI_Cards_Slot");

	public override void FinalOptionalInitialisationStage()
	{
		base.FinalOptionalInitialisationStage();
		// If the variable is missing, the default is false: a forward and back layout with the
		// mesh turned 90 degrees about Y.
		if (item.Code.Variables.GetBool("LeftRight", false))
		{
			isLeftRight = true;
		}
		else
		{
			ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 90f, 0f));
		}
	}

	protected override int ConnectionType => 1;

	public override void FeelerFlowDown(AiFeeler feeler)
	{
		// Each flow through a slot adds one to the node's CardSlots count.
		base.Node.CardSlots++;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "AI Cardslot", true), _locFile.Get("SpecialDescription", "Allow you to connect AI cards to the mainframe, enabling different AI behavious", true));
	}

	public override void TagFeelerConnectRules(IConnectionTypes feeler)
	{
		base.TagFeelerConnectRules(feeler);
		feeler.SetConnection(6);
		// For example, a LeftRight slot's right face takes type 2 but not types 1, 0 or 3, and its
		// forward face takes types 1, 0 and 3 but not type 2.
		if (isLeftRight)
		{
			if (feeler.LocalOutDirection == Vector3i.right || feeler.LocalOutDirection == Vector3i.left)
			{
				feeler.SetNoConnection(1);
				feeler.SetNoConnection(0);
				feeler.SetNoConnection(3);
				feeler.SetConnection(2);
			}
			else
			{
				feeler.SetNoConnection(2);
				feeler.SetConnection(1);
				feeler.SetConnection(0);
				feeler.SetConnection(3);
			}
		}
		else if (feeler.LocalOutDirection == Vector3i.forward || feeler.LocalOutDirection == Vector3i.back)
		{
			feeler.SetNoConnection(1);
			feeler.SetNoConnection(0);
			feeler.SetNoConnection(3);
			feeler.SetConnection(2);
		}
		else
		{
			feeler.SetNoConnection(2);
			feeler.SetConnection(1);
			feeler.SetConnection(0);
			feeler.SetConnection(3);
		}
	}
}
