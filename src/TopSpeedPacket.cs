/*
 * Stores a construct's captured speed and altitude figures as numbered prototype variables, most
 * of them backed by named properties of ConstructableSpecialInfo. Two capacity values start at 1
 * and record how much of a captured speed still applies. The Describe methods turn a capacity
 * below 1 into a localised warning showing the remaining percentage, and return an empty string
 * otherwise. One flag holds a plain boolean that requests a new cruise speed measurement.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Modding;
using SeltaVel.Core.Response;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Core.Help;
using SeltaVel.Core.ConstructSpecialInfo;

public class TopSpeedPacket : PrototypeSystem
{
    /// <summary>
    /// The field is shared by all instances and filled once by the static constructor before the
    /// type is first used.
    /// </summary>
    public static ILocFile _locFile;

    /// <summary>
    /// Each property carries its own numeric id from 0 through 11, with no gaps or repeats.
    /// </summary>
    [Variable(0u, "", "")]
    public VarFloatClamp TopSpeedCapacity { get; set; } = new VarFloatClamp(1f, 0f, 1f);


    [Variable(1u, "", "")]
    public VarFloatClamp CruiseSpeedCapacity { get; set; } = new VarFloatClamp(1f, 0f, 1f);


    /// <summary>
    /// The string, not this property's own name, chooses the backing member, as the later entries
    /// show by pairing short property names with longer source names.
    /// </summary>
    [VariableModifier()]
    [Variable(2u, "", "")]
    public Var<float> TopSpeed { get; set; } = new Var<float>(new BackingSourceProperty<float, ConstructableSpecialInfo>("TopSpeed"));


    [VariableModifier()]
    [Variable(3u, "", "")]
    public Var<float> CruiseSpeed { get; set; } = new Var<float>(new BackingSourceProperty<float, ConstructableSpecialInfo>("CruiseSpeed"));


    [VariableModifier()]
    [Variable(4u, "", "")]
    public Var<float> TopSpeedPowerPerStep { get; set; } = new Var<float>(new BackingSourceProperty<float, ConstructableSpecialInfo>("PowerPerStepUsedToAchieveTopSpeed"));


    [VariableModifier()]
    [Variable(5u, "", "")]
    public Var<float> CruiseSpeedPowerPerStep { get; set; } = new Var<float>(new BackingSourceProperty<float, ConstructableSpecialInfo>("PowerPerStepUsedToAchieveCruiseSpeed"));


    [VariableModifier()]
    [Variable(6u, "", "")]
    public Var<float> TopSpeedFuelPerStep { get; set; } = new Var<float>(new BackingSourceProperty<float, ConstructableSpecialInfo>("FuelPerStepUsedToAchieveTopSpeed"));


    [VariableModifier()]
    [Variable(7u, "", "")]
    public Var<float> CruiseSpeedFuelPerStep { get; set; } = new Var<float>(new BackingSourceProperty<float, ConstructableSpecialInfo>("FuelPerStepUsedToAchieveCruiseSpeed"));


    [VariableModifier()]
    [Variable(8u, "", "")]
    public Var<float> TopSpeedMaterialPerSecond { get; set; } = new Var<float>(new BackingSourceProperty<float, ConstructableSpecialInfo>("MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets"));


    [VariableModifier()]
    [Variable(9u, "", "")]
    public Var<float> CruiseSpeedMaterialPerSecond { get; set; } = new Var<float>(new BackingSourceProperty<float, ConstructableSpecialInfo>("MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets"));

    [VariableModifier()]
    [Variable(10u, "", "")]
    public Var<float> MaxAltitude { get; set; } = new Var<float>(new BackingSourceProperty<float, ConstructableSpecialInfo>("MaxAltitude"));


    [VariableModifier()]
    [Variable(11u, "", "")]
    public Var<bool> GrabACruiseSpeedMeasurement { get; set; } = new Var<bool>(false);

    static TopSpeedPacket()
    {
        _locFile = Loc.GetFile("Modules_SpeedAndAltitude_TopSpeedPacket");
    }

    public TopSpeedPacket(uint uniqueId)
        : base(uniqueId)
    {
    }

    public string DescribeCruiseSpeedLosses()
    {
        // Only a capacity strictly below 1 produces text; at exactly 1 the result is the empty
        // string.
        if ((float)CruiseSpeedCapacity < 1f)
        {
            // The capacity is shown as a whole percentage; for example, 0.456 becomes 45.6 and is
            // rounded by R0 before formatting.
            return _locFile.Format("String_%OfPreviouslyCapturedDue", "<!({0}% of previously captured due to design modifications- recapture it.)!>", Rounding.R0(((Var<float>)CruiseSpeedCapacity).Us * 100f));
        }
        return "";
    }

    public string DescribeTopSpeedLosses()
    {
        if ((float)TopSpeedCapacity < 1f)
        {
            return _locFile.Format("String_%OfPreviouslyCapturedDue2", "<!({0}% of previously captured due to design modifications- set a new speed record.)!>", Rounding.R0(((Var<float>)TopSpeedCapacity).Us * 100f));
        }
        return "";
    }
}
