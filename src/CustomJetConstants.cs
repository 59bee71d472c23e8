/// <summary>
/// Holds fixed tuning numbers for custom jet parts: fuel rates and thrust for full and small
/// combusters, intake clearance, efficiency values and bonuses, injector factors and generator
/// power per thrust. IntakePipedEfficiency is derived as twice IntakePipeEfficiencyBonus, giving
/// 0.4. GetCompressionEfficiency returns compression / (compression + 1.5 × combustion), so
/// compression 3 with combustion 2 gives 3 / 6 = 0.5, and it returns 0 when both inputs are zero
/// instead of dividing zero by zero.
/// </summary>
public class CustomJetConstants
{
    public static float CombusterFuelPerSec { get { return 12.00f; } }
    public static float SmallCombusterFuelPerSec { get { return 2.50f; } }
    public static float CombusterThrust { get { return 12000f; } }
    public static float SmallCombusterThrust { get { return 2000f; } }


    public static int IntakeClearanceNeeded { get { return 8; } }
    public static float NoIntakeEfficiency { get { return 0.6f; } }
    public static float IntakeEfficiency { get { return 0.4f; } }
    public static float IntakePipedEfficiency { get { return 2 * IntakePipeEfficiencyBonus; } }
    public static float AddonEfficiency { get { return 0.1f; } }
    public static float SmallAddonEfficiency { get { return 0.2f; } }
    public static float InjectorThrustFactor { get { return 2f; } }
    public static float InjectorFuelFactor { get { return 2f; } }
    public static float ExhaustEfficiencyBonus { get { return 0.1f; } }
    public static float IntakeAddonEfficiencyBonus { get { return 0.025f; } }
    public static float IntakePipeEfficiencyBonus { get { return 0.2f; } }
    public static float GeneratorPowerPerThrust { get { return 0.05f; } }

    public static float GetCompressionEfficiency(float compression, float combustion)
    {
        if (compression == 0 && combustion == 0)
        {
            return 0;
        }
        return compression / (compression + 1.5f * combustion); 
    }
}
