/*
 * Lower-bound input that shows '-∞' when invalid. After each set it is valid only while the value
 * is above its description's Min, so Min itself reads as unbounded.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

/// <summary>
/// Min variable
/// </summary>
public class ACB_MinVariableValue : ACB_VariableValue
{
    protected override string InvalidDisplay => "-∞";

    public override NoLimitMode TheMinMaxType => NoLimitMode.Minimum;

    public ACB_MinVariableValue(string initName, string initTag) : base(initName, initTag)
    {
    }

    public override void OnValueSet(double newValue, ChangeFunctionCallType setReason)
    {
        base.OnValueSet(newValue, setReason);
        IsValid = newValue > TheVariableDescription.Min;
    }
}
