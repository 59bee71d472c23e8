using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Localisation;

/// <summary>
/// Data for the ACB
/// </summary>
public class ControlBlockData : PrototypeSystem
{
    /// <summary>
    /// The loc file that contains localization for this class
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("ACB_ControlBlockData");

    /// <summary>
    /// The priority of the ACB (used to know in which order they should be executed
    /// </summary>
    [LocalSliderScraped(0, "###ACB_ControlBlockData.Attribute_Priority", "Priority {0}", "The ACBs will be executed in their priority order, when 2 ACBs have the same priority the one placed first is executed first", -500f, 500f, 1f)]
    public VarIntClamp Priority { get; set; } = new VarIntClamp(0, -500, 500);
    /// <summary>
    /// If is enabled
    /// </summary>
    [LocalVariableScraped(1, "###ACB_ControlBlockData.Attribute_IsEnabled", "Is Enabled", "Turn the Automatic Control Block on and off")]
    public Var<bool> IsEnabled { get; set; } = new Var<bool>(true);
    /// <summary>
    /// The delay to apply when an action is executed (between the moment the condition is true and the moment the actual action takes place)
    /// </summary>
    [LocalSliderScraped(2, "###ACB_ControlBlockData.Attribute_EffectDelay", "Effect Delay {0}s", "The delay (in seconds) between the trigger pulse and the effect actually happening.", 0f, 120f, 0.01f)]
    public VarFloatClamp AffectDelay { get; set; } = new VarFloatClamp(0, 0, 120f);
    /// <summary>
    /// The range to apply the action to
    /// </summary>
    [LocalSliderScraped(3, "###ACB_ControlBlockData.Attribute_AffectRange", "Affect Range {0}m", "Change the range below which blocks will be affected (1m will select nothing, 2m will select the blocks just next to the ACB). When this slider is full all blocks on the vehicle will be affected. Distance is measured in blocks, using the Manhattan distance not Euclidean distance.", 0f, 51f, 1f)]
    public VarIntClamp AffectRange { get; set; } = new VarIntClamp(51, 1, 51);
    /// <summary>
    /// The minimum time required between 2 activations of the action
    /// </summary>
    [LocalSliderScraped(4, "###ACB_ControlBlockData.Attribute_MinActivationInterval", "Min activation interval {0}s", "The minimum time between 2 activations of the action of this ACB", 0f, 60f, 0.01f)]
    public VarFloatClamp MinActivationInterval { get; set; } = new VarFloatClamp(0, 0, 60f);

    /// <summary>
    /// The pattern holds at most 50 characters, and it starts empty.
    /// </summary>
    [LocalVariableScraped(5, "###ACB_ControlBlockData.Attribute_SearchPattern", "Search pattern", "")]
    public VarString SearchPattern { get; set; } = new VarString("", 50);

    /// <summary>
    /// The unique id is passed straight to the prototype base.
    /// </summary>
    public ControlBlockData(uint uniqueId)
        : base(uniqueId)
    {
    }
}
