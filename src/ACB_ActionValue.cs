/*
 * Holds the action chosen for an ACB together with the variable value that action uses. A type
 * change made before initialisation flags the owning block to reset deferred executions and
 * rebuild its blocks-to-activate list. SetExtraInfo loads the type id and the variable from a
 * packed extra-info array.
 */
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Localisation;

public class ACB_ActionValue : ACB_DataValue<ACB_ActionDesc, ACB_ActionsCategory>
{
    /// <summary>
    /// The loc file that contains localization for this class
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("ACB_ActionValue");

    /// <summary>
    /// The variable used with this action
    /// </summary>
    [LocalVariableScraped(11, "###ACB_ActionValue.Attribute_Variable", "Variable", "The variable")]
    public ACB_VariableValue Variable { get; set; } = new ACB_VariableValue(_locFile.Get("ActionValue", "Value"), "[value]");

    public ACB_ActionValue(uint id) : base(id)
    {
    }

    public override void OnSetNewType(int newTypeId, int oldType, SeltaVel.Core.Serialisation.Parameters.Prototypes.ChangeFunctionCallType type)
    {
        base.OnSetNewType(newTypeId, oldType, type);
        // Only a change made before initialisation raises the two flags; later type changes leave
        // them untouched.
        if (!IsAlreadyInitialized)
        {
            TheAcb.m_IsMustResetDeferredExecutions = true;
            TheAcb.m_IsMustRegenerateBlocksToActivateList = true;
        }
    }

    public void SetExtraInfo(ExtraInfoArrayReadPackage v, ControlBlock TheACB)
    {
        // Reads only when the action delimiter is found and at least two elements follow it;
        // otherwise both values keep their current state.
        if (v.FindDelimiterAndSpoolToIt(DelimiterType.AcbAction, false) && v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.AcbAction, false) >= 2)
        {
            DataTypeId.Us = v.GetNextInt();
            Variable.Us = v.GetNextFloat();
        }
    }
}
