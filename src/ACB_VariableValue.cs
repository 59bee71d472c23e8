using SeltaVel.Core.Serialisation.Parameters.Prototypes;

/// <summary>
/// Variable value
/// </summary>
public class ACB_VariableValue : Var<double>
{
    private ACB_VariableDesc m_TheVariableDescription;

    public string Name => _name;

    public bool IsValid { get; set; }

    public bool IsExists { get; set; }

    /// <summary>
    /// Is the variable bounded?
    /// </summary>
    public virtual NoLimitMode TheMinMaxType => NoLimitMode.None;

    /// <summary>
    /// What will be displayed when the variable is not valid?
    /// </summary>
    protected virtual string InvalidDisplay => "";
    /// <summary>
    /// The variable description
    /// </summary>
    public ACB_VariableDesc TheVariableDescription
    {
        get => m_TheVariableDescription;
        // Setting the description also resets the value to its default; use
        // SetVariableDescriptionWithNoDefault to keep the current value.
        set
        {
            SetVariableDescriptionWithNoDefault(value);
            Us = value.Default;
        }
    }
    public void SetVariableDescriptionWithNoDefault(ACB_VariableDesc NewVariableDescription)
    {
        m_TheVariableDescription = NewVariableDescription;
        IsValid = NewVariableDescription.IsValid;
        IsExists = NewVariableDescription.IsValid;
    }

    protected string _name = string.Empty;

    public readonly string Tag = string.Empty;

    /// <summary>
    /// OnValueSet is registered as the change callback, so subclasses can recompute IsValid on each
    /// set.
    /// </summary>
    public ACB_VariableValue(string initName, string initTag) : base(0.0)
    {
        _name = initName;
        Tag = initTag;
        SetJustSetAction(OnValueSet, true, false);
    }

    public virtual void OnValueSet(double newValue, ChangeFunctionCallType setReason)
    {
    }

    /// <summary>
    /// The value
    /// </summary>
    public override double Us
    {
        get => base.Us;
        // Each value is rounded by the description, so a description must be set before the first
        // assignment.
        set => base.Us = TheVariableDescription.Round(value);
    }

    /// <summary>
    /// The value to display
    /// </summary>
    public override string ToString()
    {
        // An invalid value shows InvalidDisplay, which is empty for the base type.
        if (IsValid)
            return TheVariableDescription.Display(Us);
        return InvalidDisplay;
    }

    /// <summary>
    /// The auto replace method
    /// </summary>
    /// <param name="description"></param>
    /// <returns></returns>
    public string AutoReplace(string description)
    {
        // Every copy of Tag in the text is replaced, for example "[value]" becomes the displayed
        // value.
        return description.Replace(Tag, ToString());
    }
}
