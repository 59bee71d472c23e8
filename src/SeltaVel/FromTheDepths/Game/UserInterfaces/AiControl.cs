/*
 * Opens the AI editor for a given AI node by handing it to the AI UI builder with the standard
 * activation type.
 */
using SeltaVel.Ftd.Avatar;
using SeltaVel.Modding;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Help;
using UnityEngine;
using SeltaVel.Ai;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;



namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public class AiControl
    {
        public void OpenEditor(AiNode node)
        {
            AiUiBuilder.LaunchUi(node, SeltaVel.Ui.Displayer.GuiActivateType.standard);
        }
    }

}
