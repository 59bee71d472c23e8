/*
 * Holds a condition chosen for an ACB: its type, an inversion flag and four numeric inputs, one a
 * minimum and one a maximum that show as unbounded when out of range. Its shown description comes
 * from the type's description with an inverted-choice token expanded. SetExtraInfo fills the type,
 * the flag and three of the inputs from a packed array.
 */
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Localisation;

public class ACB_ConditionValue : ACB_DataValue<ACB_ConditionDesc, ACB_ConditionsCategory>
{
    /// <summary>
    /// The loc file that contains localization for this class
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("ACB_ConditionValue");

    public override void OnSetNewType(int newTypeId, int oldType, SeltaVel.Core.Serialisation.Parameters.Prototypes.ChangeFunctionCallType type)
    {
        base.OnSetNewType(newTypeId, oldType, type);
        // Any type change whose reason is neither Triggered nor TriggeredChaining clears the
        // inversion flag.
        if (ChangeFunctionCallType.Triggered != type && ChangeFunctionCallType.TriggeredChaining != type)
        {
            IsInverted.Us = false;
        }
    }

    /// <summary>
    /// If the condition is inverted
    /// </summary>
    [LocalVariableScraped(162, "###ACB_ConditionValue.Attribute_Inverted", "Inverted", "Is the condition inverted")]
    public Var<bool> IsInverted { get; set; } = new Var<bool>(false);

    /// <summary>
    /// The value used by the condition
    /// </summary>
    [LocalVariableScraped(163, "###ACB_ConditionValue.Attribute_ConditionVariable", "Condition Variable", "The condition variable")]
    public ACB_VariableValue ConditionVariable { get; set; } = new ACB_VariableValue(_locFile.Get("ConditionValue", "Value"), "[input]");

    /// <summary>
    /// The value used by the condition (min)
    /// </summary>
    [LocalVariableScraped(164, "###ACB_ConditionValue.Attribute_MinVariable", "Min variable", "The minimum variable")]
    public ACB_VariableValue MinVariable { get; set; } = new ACB_MinVariableValue(_locFile.Get("ConditionMinValue", "Min value"), "[min]");

    /// <summary>
    /// The value used by the condition (max)
    /// </summary>
    [LocalVariableScraped(165, "###ACB_ConditionValue.Attribute_MaxVariable", "Max variable", "The maximum variable")]
    public ACB_VariableValue MaxVariable { get; set; } = new ACB_MaxVariableValue(_locFile.Get("ConditionMaxValue", "Max value"), "[max]");

    /// <summary>
    /// The value used by the condition (extra input)
    /// </summary>
    [LocalVariableScraped(166, "###ACB_ConditionValue.Attribute_ExtraConditionVariable", "ExtraCondition Variable", "The extracondition variable")]
    public ACB_VariableValue ExtraConditionVariable { get; set; } = new ACB_VariableValue(_locFile.Get("ConditionExtraInput", "Value"), "[extraInput]");

    /// <summary>
    /// The description for the condition
    /// </summary>
    protected override string CustomDescription
    {
        get
        {
            var ret = TheDataDesc.Description;
            // The token has the form [inverted?A:B]; only the first one in the text is expanded,
            // since IndexOf runs once.
            var indexStartProprocessor = ret.IndexOf("[inverted?");
            if (indexStartProprocessor >= 0)
            {
                var indexClosingBracket = ret.IndexOf("]", indexStartProprocessor);
                // A token with no closing bracket returns this error text instead of a
                // description.
                if (indexClosingBracket < 0) return _locFile.Get("Return_NoClosure", "ERROR: no closure for the 'inverted' keyword");
                // The search for ':' is limited to the span between the token start and its
                // closing bracket, so a colon later in the text is ignored.
                var separator = ret.IndexOf(":", indexStartProprocessor, indexClosingBracket - indexStartProprocessor);
                var result = string.Empty;
                if ((bool)IsInverted)
                    result = ret.Substring(indexStartProprocessor + "[inverted?".Length, (separator < 0 ? indexClosingBracket : separator) - (indexStartProprocessor + "[inverted?".Length));
                else if (separator > 0)
                    result = ret.Substring(separator + 1, indexClosingBracket - (separator + 1));
                // Swaps the whole token for the chosen text; when that text is empty and a
                // character follows, that character goes too. Example, not inverted: 'Is
                // [inverted?below:above] max' gives 'Is above max', and 'Is [inverted?not] set'
                // gives 'Is set'. Replace swaps every identical copy of the token.
                ret = ret.Replace(ret.Substring(indexStartProprocessor, indexClosingBracket - indexStartProprocessor + (string.IsNullOrEmpty(result) && indexClosingBracket + 1 < ret.Length ? 2 : 1)), result);
            }
            return ret;
        }
    }

    public ACB_ConditionValue(uint id) : base(id)
    {
    }

    public void SetExtraInfo(ExtraInfoArrayReadPackage v, ControlBlock TheACB)
    {
        // Values are read in fixed order: type id, inverted flag, input, min, max; nothing changes
        // if the condition delimiter is missing or the count check fails.
        if (v.FindDelimiterAndSpoolToIt(DelimiterType.AcbCondition, false) && v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.AcbCondition, false) >= 4)
        {
            DataTypeId.Us = v.GetNextInt();
            IsInverted.Us = v.GetNextBool();
            ConditionVariable.Us = v.GetNextFloat();
            MinVariable.Us = v.GetNextFloat();
            MaxVariable.Us = v.GetNextFloat();
        }
    }
}
