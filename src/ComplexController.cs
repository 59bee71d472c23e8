/*
 * Defines a controller block that starts in complex mode and turns a fixed set of keys into scope
 * signal stimuli on its construct, rather than into movement requests. InterpretTheseInputs checks
 * each key on its own, so one key set can fire several signals in the same call. Its result is
 * whatever the key set reports as done. The interact action is overridden to do nothing, and
 * tooltip and tech info text come from the Control_ComplexController localisation file.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class ComplexController : ConstructableController
{
    public static ILocFile _locFile;

    static ComplexController()
    {
        _locFile = Loc.GetFile("Control_ComplexController");
    }

    public override void BlockStart()
    {
        base.BlockStart();
        // Changes the default of the inherited Type setting to complex, in place of the
        // waterSimple default from ControllerData.
        this.Data.Type.AlterDefault(enumConstructableControllerModes.complex);
    }


    /// <summary>
    /// The signal numbers do not follow key order: H, J, Y, G, T, R, E, D, I, O give signals 1 to
    /// 10; K and P give 11 and 12; L and semicolon give 13 and 14.
    /// </summary>
    public override bool InterpretTheseInputs(KeySet k)
    {
        if (k.Is(KeyInputsForVehicles.NumH))
            this.MainConstruct.AdvStimuliiRestricted.Stimulus(enumStimulus.ScopeSignal1);
        if (k.Is(KeyInputsForVehicles.NumJ))
            this.MainConstruct.AdvStimuliiRestricted.Stimulus(enumStimulus.ScopeSignal2);
        if (k.Is(KeyInputsForVehicles.NumY))
            this.MainConstruct.AdvStimuliiRestricted.Stimulus(enumStimulus.ScopeSignal3);
        if (k.Is(KeyInputsForVehicles.NumG))
            this.MainConstruct.AdvStimuliiRestricted.Stimulus(enumStimulus.ScopeSignal4);
        if (k.Is(KeyInputsForVehicles.NumT))
            this.MainConstruct.AdvStimuliiRestricted.Stimulus(enumStimulus.ScopeSignal5);
        if (k.Is(KeyInputsForVehicles.NumR))
            this.MainConstruct.AdvStimuliiRestricted.Stimulus(enumStimulus.ScopeSignal6);
        if (k.Is(KeyInputsForVehicles.NumE))
            this.MainConstruct.AdvStimuliiRestricted.Stimulus(enumStimulus.ScopeSignal7);
        if (k.Is(KeyInputsForVehicles.NumD))
            this.MainConstruct.AdvStimuliiRestricted.Stimulus(enumStimulus.ScopeSignal8);
        if (k.Is(KeyInputsForVehicles.NumI))
            this.MainConstruct.AdvStimuliiRestricted.Stimulus(enumStimulus.ScopeSignal9);
        if (k.Is(KeyInputsForVehicles.NumO))
            this.MainConstruct.AdvStimuliiRestricted.Stimulus(enumStimulus.ScopeSignal10);
        if (k.Is(KeyInputsForVehicles.NumL))
            this.MainConstruct.AdvStimuliiRestricted.Stimulus(enumStimulus.ScopeSignal13);
        if (k.Is(KeyInputsForVehicles.NumSemicolon))
            this.MainConstruct.AdvStimuliiRestricted.Stimulus(enumStimulus.ScopeSignal14);
        if (k.Is(KeyInputsForVehicles.NumK))
            this.MainConstruct.AdvStimuliiRestricted.Stimulus(enumStimulus.ScopeSignal11);
        if (k.Is(KeyInputsForVehicles.NumP))
            this.MainConstruct.AdvStimuliiRestricted.Stimulus(enumStimulus.ScopeSignal12);

        // The return value comes from KeySet, not from whether any key in this method matched.
        return k.SomethingDone;
    }

    /// <summary>
    /// Empty override, so interacting with this block has no effect.
    /// </summary>
    public override void Secondary(Transform T)
    {
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Complex controller"),
            _locFile.Get("SpecialDescription",
                "Used to control all components with custom key mappings of TGYHUJIKOL and the arrow buttons. <!Now largely obsolete.!>"));
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo()
            .AddStatement(_locFile.Get("TechInfo_Responds", "Responds to <<TGYHUJIKOL>> and the <<arrow keys>>"))
            .AddStatement(_locFile.Get("TechInfo_ConstructInfoUi",
                "Use the Construct Info UI (<<V>>) to bind keys to components- or intereact with those components directly using <<Q>>"));
    }
}
