/*
 * Holds the pipe valve's settings: a back pressure range, a front pressure range, and whether to
 * close when a breach is detected. Both ranges are pairs of bounds on a 0 to 1 slider that move in
 * 0.01 steps and start at the full span (0, 1). The breach option starts switched on.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using UnityEngine;

public class SteamValveData : PrototypeSystem
{
    /// <summary>
    /// Used as both the slider step and the clamp step for the two ranges, so range bounds move in
    /// hundredths.
    /// </summary>
    public const float PRESSURE_STEP = 0.01f;
    public static ILocFile _locFile = Loc.GetFile("Steam_Pipe_Valve_Data");

    [LocalSliderScraped(0u, "###Steam_Pipe_Valve_Data.BackPressure", "Back pressure between {0} and {1}",
        "The valve will be opened only if the pressure of the back is in this range", 0.0f, 1f, PRESSURE_STEP)]
    public VarVector2PairClamp BackPressureRange { get; set; } = 
        new VarVector2PairClamp(new Vector2(0, 1), PRESSURE_STEP, 0, 1, NoLimitMode.Modifier);

    [LocalSliderScraped(1u, "###Steam_Pipe_Valve_Data.FrontPressure", "Front pressure between {0} and {1}",
        "The valve will be opened only if the pressure at the front is in this range", 0.0f, 1f,
        PRESSURE_STEP)]
    public VarVector2PairClamp FrontPressureRange { get; set; } =
        new VarVector2PairClamp(new Vector2(0, 1), PRESSURE_STEP, 0, 1, NoLimitMode.Modifier);

    [LocalVariableScraped(2u, "###Steam_Pipe_Valve_Data.CloseOnBreach",
        "Close when a breach is detected",
        "The valve will automatically close when a sudden pressure drop(breach) is detected")]
    public VarBool CloseOnBreach { get; set; } = new VarBool(true);

    public SteamValveData(uint uniqueId) : base(uniqueId)
    {
    }
}
