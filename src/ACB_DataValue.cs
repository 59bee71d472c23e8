/*
 * Holds the per-block values of a typed control-block data entry and keeps them in step with a
 * data descriptor found by numeric type id. Setting DataTypeId fires OnSetNewType. On first use,
 * that handler collects the subclass's public ACB_VariableValue properties by reflection and binds
 * each one, by index, to the descriptor's variable descriptions. It then pushes their values and
 * asks the owning construct to recompute the attached blocks.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;

public abstract class ACB_DataValue<DataDesc, CategoryType> : PrototypeSystem
    where DataDesc : ACB_DataDesc<DataDesc, CategoryType>
    where CategoryType : ACB_Category<CategoryType>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DataDesc _TheDataDesc = default;
    public DataDesc TheDataDesc
    {
        get => this._TheDataDesc;
        private set => this._TheDataDesc = value;
    }

    /// <summary>
    /// Starts at -1; the change action registered in the constructor runs OnSetNewType whenever
    /// this id changes.
    /// </summary>
    [Variable(152u, "", "")] public Var<int> DataTypeId { get; set; } = new Var<int>(-1);

    protected ControlBlock TheAcb = null;

    /// <summary>
    /// Filled once by Init; the entry at index i is paired with the descriptor's variable
    /// description at the same index, so property order must line up with the descriptor.
    /// </summary>
    public readonly List<ACB_VariableValue> AllVariables = new List<ACB_VariableValue>();
    bool _initialised = false;

    /// <summary>
    /// Separate from _initialised, which only guards the reflection scan; this flag is set by
    /// InitializationDone and cleared on every type change.
    /// </summary>
    public bool IsAlreadyInitialized { get; private set; } = false;

    public string Description
    {
        get
        {
            // Replacement runs only when at least one variable exists; each existing variable then
            // applies AutoReplace to the running text, in list order.
            foreach (var v in this.AllVariables)
            {
                if (v.IsExists)
                {
                    var d = this.CustomDescription;
                    foreach (var x in this.AllVariables)
                        if (x.IsExists)
                            d = x.AutoReplace(d);
                    return d;
                }
            }
            return this.CustomDescription;
        }
    }

    protected ACB_DataValue(uint uniqueId) : base(uniqueId)
    {
        this.DataTypeId.SetChangeAction(this.OnSetNewType, false, false);
    }

    public void SetAcb(ControlBlock theAcb, int type = 0)
    {
        // Stored before syncing the type, since OnSetNewType dereferences TheAcb.MainConstruct.
        this.TheAcb = theAcb;
        this.DataTypeId.ControlSyncType(type);
    }

    protected virtual string CustomDescription => this.TheDataDesc.Description;

    public void InitializationDone()
    {
        this.IsAlreadyInitialized = true;
    }

    public void ResetInitialization()
    {
        this.IsAlreadyInitialized = false;
    }
    void Init()
    {
        if (this._initialised)
            return;
        var infos = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
        foreach (var info in infos)
        {
            if (typeof(ACB_VariableValue).IsAssignableFrom(info.PropertyType))
                this.AllVariables.Add((ACB_VariableValue)info.GetValue(this));
        }
        this._initialised = true;
    }

    /// <summary>
    /// Auto init all varriables defined
    /// </summary>
    public virtual void OnSetNewType(int newTypeId, int oldType, ChangeFunctionCallType type)
    {
        Init();
        // An unknown type id falls back to the descriptor registered under id 0.
        if (!ACB_DataDesc<DataDesc, CategoryType>.AllDataDescPerType.TryGetValue(newTypeId, out var dataDesc))
        {
            ACB_DataDesc<DataDesc, CategoryType>.AllDataDescPerType.TryGetValue(0, out dataDesc);
            this.TheDataDesc = dataDesc;
        }
        this.TheDataDesc = dataDesc;
        if (this.AllVariables.Count != this.TheDataDesc.AllVariables.Count)
            UnityEngine.Debug.LogErrorFormat("The number of variable values and descriptions do not match for '{0}'", this.GetType().Name);
        for (int i = 0; i < this.AllVariables.Count; ++i)
        {
            //Set the default value that came with the new Data definition
            var val = this.AllVariables[i];
            // Interface and Load calls only attach the description and keep the value already
            // held; other call types also take the descriptor's default.
            if (((type != ChangeFunctionCallType.Interface) && (type != ChangeFunctionCallType.Load)))
                val.TheVariableDescription = TheDataDesc.AllVariables[i];
            else
                val.SetVariableDescriptionWithNoDefault(TheDataDesc.AllVariables[i]);

            // Re-applies each variable's current value with InternalForce once its description has
            // changed.
            val.OnValueSet(val.Us, ChangeFunctionCallType.InternalForce);

        }
        TheAcb.MainConstruct.AcbProcessing.ForceReComputeAllAttachedACBs();
        // A type change cancels any earlier InitializationDone.
        this.ResetInitialization();
    }
}
