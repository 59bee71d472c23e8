/*
 * Upper-bound input that shows '+∞' when invalid. After each set it is valid only while the value
 * is below its description's Max, so Max itself reads as unbounded.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

/// <summary>
/// Max variable
/// </summary>
public class ACB_MaxVariableValue : ACB_VariableValue
{
    protected override string InvalidDisplay => "+∞";

    public override NoLimitMode TheMinMaxType => NoLimitMode.Maximum;

    public ACB_MaxVariableValue(string initName, string initTag) : base(initName, initTag)
    {
    }

    public override void OnValueSet(double newValue, ChangeFunctionCallType setReason)
    {
        base.OnValueSet(newValue, setReason);
        IsValid = newValue < TheVariableDescription.Max;
    }
}
