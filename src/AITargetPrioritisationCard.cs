/*
 * Configures an AI node for full target prioritisation, using eight weights held in Data. The
 * weights can be set through the two Vector4 setters (four weights each), read from an extra-info
 * array, or edited in a GUI that secondary interaction opens once the card is linked. CardFlowDown
 * sets the node's mode to full and passes it the current Data.
 */
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AITargetPrioritisationCard : AICard
{
    public AITargetPrioritisationCard()
    {
    }

    static AITargetPrioritisationCard()
    {
        // The static constructor loads the file once, and the tooltip and tech-info text share it.
        AITargetPrioritisationCard._locFile = Loc.GetFile("AI_Cards_TargetPriority");
    }

    public override void CardFlowDown(AiFeeler feeler)
    {
        this.Node.TargetPrioritisationType = enumTargetPrioritisation.full;
        this.Node.SetPrioritisationParameters(this.Data);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(AITargetPrioritisationCard._locFile.Get("SpecialName", "Target prioritisation algorithm Card"), AITargetPrioritisationCard._locFile.Get("SpecialDescription", "Provides customisable AI targeting for vehicles"));
        tip.SetSpecial_Interaction(AITargetPrioritisationCard._locFile.Get("Tip_PressQToConfigure", "Press <<Q>> to configure the algorithm"));
    }

    public override void Secondary(Transform T)
    {
        // An unlinked card ignores the configure key and opens no GUI.
        if (this.LinkedUp)
        {
            new TargetPrioritisationGUI(this).ActivateGui(GuiActivateType.Switch);
        }
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddStatement(AITargetPrioritisationCard._locFile.Get("TechInfo_HeavilyConfigured", "Can be heavily configured for a range of targets"));
    }

    /// <summary>
    /// The x, y, z and w components set the block, weapon, crew and propulsion weights in that
    /// order, and SetParameters2 sets the remaining four.
    /// </summary>
    public override void SetParameters1(Vector4 v)
    {
        this.Data.ValuePerBlock.Us = v.x;
        this.Data.ValuePerWeapon.Us = v.y;
        this.Data.ValuePerCrew.Us = v.z;
        this.Data.ValuePerPropulsion.Us = v.w;
    }

    public override void SetParameters2(Vector4 v)
    {
        this.Data.ValuePerEngine.Us = v.x;
        this.Data.ValuePerRange.Us = v.y;
        this.Data.ValuePerSpeed.Us = v.z;
        this.Data.ValuePerAltitude.Us = v.w;
    }

    public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
    {
        base.SetExtraInfo(v);
        // The weights are read only when the dash-delimited section holds at least eight elements,
        // in the same order as the two Vector4 setters. With five elements, nothing is read and
        // Data keeps its previous weights.
        v.FindDelimiterAndSpoolToIt(DelimiterType.Dash, false);
        int elementsLeft = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Dash, false);
        if (elementsLeft >= 8)
        {
            this.Data.ValuePerBlock.Us = v.GetNextFloat();
            this.Data.ValuePerWeapon.Us = v.GetNextFloat();
            this.Data.ValuePerCrew.Us = v.GetNextFloat();
            this.Data.ValuePerPropulsion.Us = v.GetNextFloat();
            this.Data.ValuePerEngine.Us = v.GetNextFloat();
            this.Data.ValuePerRange.Us = v.GetNextFloat();
            this.Data.ValuePerSpeed.Us = v.GetNextFloat();
            this.Data.ValuePerAltitude.Us = v.GetNextFloat();
        }
    }

    public static ILocFile _locFile;

    public PrioritisationParameters Data { get; set; } = new PrioritisationParameters(2U);
}
