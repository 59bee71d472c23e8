/*
 * Runs a block that checks a configurable condition each frame and, when it holds, applies a
 * configurable action to a list of target blocks or through a generic action function. The code
 * expects a frame to go in this order: PreResetNewFrame clears the per-frame flags and applies
 * pending rebuilds, TryActivate checks this block's condition and those of attached condition-only
 * blocks, ForceActivate marks an immediate run or queues a delayed one, and
 * ReallyExecuteIfNecessary invokes the action unless the minimum interval has not yet passed.
 * Blocks that have both a condition and an action are masters. ReComputeAllAttachedACBs gathers
 * the face-adjacent chains of blocks that have only one of the two, so their conditions are ANDed
 * in and their actions run alongside. Change callbacks mostly raise flags instead of acting at
 * once. Legacy vector parameters and extra-info streams are converted into the newer configuration
 * when a block is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SeltaVel.Blocks.ACB;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.GridCasts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.ButtonsAndBars;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class ControlBlock : BlockWithControl, IOrderedBlock
{
    //Localisation
    public static ILocFile _locFile;

    /// <summary>
    /// Sentinel range. RangeCheck treats exactly this value as the whole construct plus the
    /// subconstructs below it, not as a distance limit. SetParameters2 assigns it when no legacy
    /// first vector was read.
    /// </summary>
    public const int MAX_ACB_RANGE = 51;

    /// <summary>
    /// Sub-category id of the chosen action's target kind, or -1 when no action type is set.
    /// OnActionConfigurationChanged and SetExtraInfo refresh it.
    /// </summary>
    public int SelectedTarget { get; set; } = -1;
    /// <summary>
    /// Set by ForceActivate for an immediate run and consumed by ReallyExecuteIfNecessary.
    /// PreResetNewFrame clears it, so it only describes the current frame.
    /// </summary>
    public bool IsActivatedThisFrame { get; private set; } = false;
    /// <summary>
    /// Set when ForceActivate queued a delayed run this frame, which stops a second queue entry in
    /// the same frame.
    /// </summary>
    public bool IsDeferredThisFrame { get; private set; } = false;
    /// <summary>
    /// Game time of the last real execution, compared against MinActivationInterval in
    /// ReallyExecuteIfNecessary and in the status texts. Because it starts at 0, runs are refused
    /// while the game time is still below the interval.
    /// </summary>
    public float LastActivationTime { get; private set; } = 0;
    /// <summary>
    /// Absolute due times of delayed runs, in enqueue order. The descriptions and the status read
    /// the head with Peek. PreResetNewFrame clears the queue when m_IsMustResetDeferredExecutions
    /// is set.
    /// </summary>
    public Queue<float> DeferredExecutions = new Queue<float>();
    public float m_TimerLastTick = 0;
    /// <summary>
    /// Reset to null before each check function runs, so anything a check stores here belongs to
    /// that check only.
    /// </summary>
    public Block ClosestBlock = null;
    public FiredMunitionReturn FMR = new FiredMunitionReturn { ForceFire = true };
    /// <summary>
    /// These objects hold the block's persisted settings. The properties below read them, and the
    /// legacy conversion and extra-info readers rewrite them.
    /// </summary>
    public ACB_ConditionValue TheConditionConfiguration { get; set; } = new ACB_ConditionValue(1u);
    public ACB_ActionValue TheActionConfiguration { get; set; } = new ACB_ActionValue(2u);
    public ControlBlockData Data { get; set; } = new ControlBlockData(3u);

    public int Priority => Data.Priority;

    /// <summary>
    /// A condition counts as configured when the condition type id is above zero or when the
    /// control has any input stimulus. A block with only stimuli set therefore still has a valid
    /// condition.
    /// </summary>
    public bool IsConditionValid => TheConditionConfiguration.TheDataDesc.DataId > 0 || Control.HasAnyStimulusConfigured(StimulusDirection.Input);
    public bool IsActionValid => TheActionConfiguration.TheDataDesc.DataId > 0;

    /// <summary>
    /// The three roles exclude one another. A block that is dead, disabled, or has neither
    /// condition nor action valid has none of them. Example: condition id 4 with action id 0 makes
    /// a slave condition, and giving it action id 15 turns it into a master.
    /// </summary>
    public bool IsMaster => IsAlive && Data.IsEnabled && IsConditionValid && IsActionValid;
    public bool IsSlaveCondition => IsAlive && Data.IsEnabled && IsConditionValid && !IsActionValid;
    public bool IsSlaveAction => IsAlive && Data.IsEnabled && !IsConditionValid && IsActionValid;

    /// <summary>
    /// Per-frame cache for CheckCondition. Once m_IsAlreadyChecked is set, later calls in the frame
    /// return m_IsCheckResultOK without running the check function again. PreResetNewFrame seeds
    /// both fields from IsMustForceConditionToTrue.
    /// </summary>
    private bool m_IsCheckResultOK = false;
    private bool m_IsAlreadyChecked = false;

    /// <summary>
    /// Clickable marker drawn when the mouse is enabled. It is built in BlockStart and is null
    /// before then.
    /// </summary>
    private DotSet<ControlBlock> _dot;

    public string ConditionDescription
    {
        // Building this text runs CheckCondition on this block and on each attached condition
        // block. Reading it therefore fills the frame cache as a side effect, and the colours show
        // the live result. Attached conditions are joined with the localised "and" line, matching
        // the AND that TryActivate applies.
        get
        {
            CheckCondition();
            string theString = CurrentConditionDescription;
            foreach (ControlBlock otherBlock in AllAttachedConditionACBs)
            {
                otherBlock.CheckCondition();
                theString += _locFile.Format("String_And_Nand", "\nand {0}", otherBlock.CurrentConditionDescription);
            }
            return theString;
        }
    }

    public string ActionDescription
    {
        get
        {
            ACB_VariableDesc theActionConfiguration = TheActionConfiguration.Variable.TheVariableDescription;
            // Every line takes its colour from this block's ActionValue through its own variable
            // description, including the lines of attached action blocks, so the prefix colour
            // follows the master.
            string theString = (theActionConfiguration.IsColor ? "<color=#" + theActionConfiguration.GetHtmlColorTweaked(ActionValue) + _locFile.Get("String_Will", ">Will </color>", true) : _locFile.Get("String_Will2", "Will ", true)) + CurrentActionDescription;
            foreach (ControlBlock controlBlock in AllAttachedActionACBs)
            {
                string orWill = theActionConfiguration.IsColor ? "<color=#" + theActionConfiguration.GetHtmlColorTweaked(ActionValue) + _locFile.Get("String_And", ">\nand </color>", true) : _locFile.Get("String_And2", "\nand ", true);
                theString = theString + orWill + controlBlock.CurrentActionDescription;
            }
            return theString;
        }
    }

    private string CurrentConditionDescription
    {
        get
        {
            // Stays empty when no condition type id is set, so the text of a stimulus-only block
            // begins with the "if " connector.
            string theString = string.Empty;
            if (TheConditionConfiguration.TheDataDesc.DataId > 0)
                theString = TheConditionConfiguration.Description;

            // The connector depends on whether a typed condition already wrote text: "or if" joins
            // the two parts, and "if" starts a stimulus-only description.
            if (Control.HasAnyStimulusConfigured(StimulusDirection.Input))
            {
                if (!string.IsNullOrEmpty(theString))
                    theString += _locFile.Get("Description_OrIf", " or if ", true);
                else
                    theString += _locFile.Get("Description_If", "if ", true);
            }

            // anyStimulusListed separates pressed stimuli with "or". The " is pressed" suffix is added only
            // if at least one stimulus is listed.
            bool anyStimulusListed = false;

            // Example: a timer condition with YawLeft and YawRight stimuli yields the timer text,
            // then " or if ", then "'YawLeft' or 'YawRight'", then " is pressed".
            foreach (enumStimulus stimulus in AdvStimuliiModule.ALL_STIMULUS)
            {
                if (Control.HasPositiveStimulus(stimulus))
                {
                    theString = theString + (anyStimulusListed ? _locFile.Get("Description_Or", " or ", true) : "") + "'" + stimulus + "'";
                    anyStimulusListed = true;
                }
            }

            if (anyStimulusListed)
                theString += _locFile.Get("Description_Pressed", " is pressed", true);

            // The colour comes from the frame cache: lime when the last check passed, red
            // otherwise. The public getter runs CheckCondition first so the cache is current.
            return this.m_IsCheckResultOK ? "<color=lime>" + theString + "</color>" : "<color=red>" + theString + "</color>";
        }
    }

    private string CurrentActionDescription
    {
        get
        {
            // Same ladder as GetStatus. First comes executing now, or a deferred run that is due.
            // Then a pending delayed run with its remaining seconds, then cooldown with the
            // seconds left of MinActivationInterval, and otherwise idle grey. A deferred run is
            // due once its time minus Time.time is zero or less.
            if (this.IsActivatedThisFrame || DeferredExecutions.Count > 0 && DeferredExecutions.Peek() - Time.time <= 0f)
            {
                return TheActionConfiguration.Description;
            }
            else if (DeferredExecutions.Count > 0)
            {
                // Example: with the head due at 15.0 and Time.time at 12.75, the description is
                // shown in cyan followed by "(02.25s)", because the format pads to two integer
                // digits.
                return "<color=cyan>" + TheActionConfiguration.Description + "</color> (" + (DeferredExecutions.Peek() - Time.time).ToString("00.00") + "s)";
            }
            else if (Time.time - LastActivationTime < (float)Data.MinActivationInterval)
            {
                // Example: MinActivationInterval 3, last run at 10.0 and Time.time 11.0 leave 3 -
                // 1 = 2 seconds, shown as "02.00s".
                return "<color=grey>" + TheActionConfiguration.Description + " (" + ((float)Data.MinActivationInterval - (Time.time - LastActivationTime)).ToString("00.00") + "s</color>)";
            }
            else
            {
                return "<color=grey>" + TheActionConfiguration.Description + "</color>";
            }
        }
    }

    public double ConditionValue
    {
        get
        {
            // An absent variable reads as 0 for the condition and action values. MinValue and
            // MaxValue instead fall back to the extreme doubles, so a missing bound leaves that
            // side of the range open.
            return TheConditionConfiguration.ConditionVariable.IsExists ? (double)TheConditionConfiguration.ConditionVariable.Us : 0;
        }
    }

    public double ExtraConditionValue
    {
        get
        {
            return TheConditionConfiguration.ExtraConditionVariable.IsExists ? (double)TheConditionConfiguration.ExtraConditionVariable.Us : 0;
        }
    }

    public double MinValue
    {
        get
        {
            return TheConditionConfiguration.MinVariable.IsExists ? (double)TheConditionConfiguration.MinVariable.Us : double.MinValue;
        }
    }

    public double MaxValue
    {
        get
        {
            return TheConditionConfiguration.MaxVariable.IsExists ? (double)TheConditionConfiguration.MaxVariable.Us : double.MaxValue;
        }
    }

    public double ActionValue
    {
        get
        {
            return TheActionConfiguration.Variable.IsExists ? (double)TheActionConfiguration.Variable.Us : 0;
        }
    }

    private bool m_IsDesignToUpdate = false;

    /// <summary>
    /// Read-and-clear flag: the first read after a change returns true and resets it, so only one
    /// reader sees each update. List rebuilds, list edits and link recomputation set it.
    /// </summary>
    public bool IsDesignToUpdate
    {
        get
        {
            if (m_IsDesignToUpdate)
            {
                m_IsDesignToUpdate = false;
                return true;
            }
            else
                return false;
        }
    }

    /// <summary>
    /// Targets that the per-block action function is applied to in ReallyExecuteIfNecessary, one
    /// call per block. RegenerateBlocksToActivateList rebuilds it wholesale, and
    /// AddBlockToActivateList and RemoveBlockFromActivateList edit it one entry at a time.
    /// </summary>
    public readonly List<Block> AllBlocksToActivate = new List<Block>();

    /// <summary>
    /// Requests from change callbacks that are honoured at the next PreResetNewFrame, so the queue
    /// and the target list only change at the frame boundary.
    /// </summary>
    public bool m_IsMustResetDeferredExecutions = false;
    public bool m_IsMustRegenerateBlocksToActivateList = false;

    /// <summary>
    /// ReComputeAllAttachedACBs fills these only for masters. A slave may sit in the lists of
    /// several masters at once.
    /// </summary>
    public readonly List<ControlBlock> AllAttachedConditionACBs = new List<ControlBlock>();
    public readonly List<ControlBlock> AllAttachedActionACBs = new List<ControlBlock>();

    /// <summary>
    /// Work stack and visited set reused by GetAllNeighbors for its flood fill. Both are cleared at
    /// the start of each traversal.
    /// </summary>
    private Stack<ControlBlock> m_AllACBsToExplore = new Stack<ControlBlock>();
    private HashSet<ControlBlock> m_AlreadyVisitedACBs = new HashSet<ControlBlock>();

    /// <summary>
    /// Legacy types stored by SetParameters1 until SetParameters2 or
    /// FinishConversionwithEmptyValues converts them. m_IsOldACB marks that the first vector
    /// arrived and the conversion is still outstanding.
    /// </summary>
    private enumControlBlockInputType m_OldInputTypeTemp = enumControlBlockInputType.none;
    private enumControlBlockAffectedType m_OldAffectedTypeTemp = enumControlBlockAffectedType.none;
    private enumControlBlockAffectType m_OldAffectTypeTemp = enumControlBlockAffectType.none;
    private bool m_IsOldACB = false;

    /// <summary>
    /// Makes type-58 conditions fire once. It is set when the trigger fires and cleared in
    /// FinalOptionalInitialisationStage.
    /// </summary>
    private bool _hasOnLoadedOrBuiltTriggered = false;

    /// <summary>
    /// BlockStart constructs this caster with OurReturn, so its results go to that shared return
    /// object.
    /// </summary>
    public GridCasting OurCaster;
    public GridCastReturn OurReturn = new GridCastReturn();


    /// <summary>
    /// Runs once for the type. It loads the localisation file, builds the condition and action
    /// descriptions, and hooks ReLocalize to language changes so the descriptions follow the
    /// selected language.
    /// </summary>
    static ControlBlock()
    {
        //Localisation
        ControlBlock._locFile = Loc.GetFile("ControlBlock");
        ControlBlock.ReLocalize();

        GameEvents.LanguageChanged.RegWithEvent(new Action(ControlBlock.ReLocalize), false);
    }

    private static void ReLocalize()
    {
        // Both description tables are rebuilt because their texts come from the localisation file.
        ACB_ConditionDesc.RecreateData();
        ACB_ActionDesc.RecreateData();
    }

    protected override void AfterLoad(Version blockVersion = null)
    {
        // Only saves with a version below the one tested here are remapped. A null version skips
        // the remap entirely.
        if (null != blockVersion)
        {
            if (blockVersion < new Version(2, 8, 6, 0))
            {
                // Condition ids 7 and 9 become 56, and ids 49 and 50 become 57. Max, min and
                // inversion are read before the id is replaced and written back afterwards, so the
                // thresholds stored with the old id carry over to the new one.
                if (7 == TheConditionConfiguration.DataTypeId.Us ||
                    9 == TheConditionConfiguration.DataTypeId.Us)
                {
                    double tempMax = TheConditionConfiguration.MaxVariable.Us;
                    double tempMin = TheConditionConfiguration.MinVariable.Us;
                    bool tempInvert = TheConditionConfiguration.IsInverted.Us;
                    TheConditionConfiguration.DataTypeId.Us = 56;
                    TheConditionConfiguration.MaxVariable.Us = tempMax;
                    TheConditionConfiguration.MinVariable.Us = tempMin;
                    TheConditionConfiguration.IsInverted.Us = tempInvert;
                }

                if (50 == TheConditionConfiguration.DataTypeId.Us ||
                    49 == TheConditionConfiguration.DataTypeId.Us)
                {
                    double tempMax = TheConditionConfiguration.MaxVariable.Us;
                    double tempMin = TheConditionConfiguration.MinVariable.Us;
                    bool tempInvert = TheConditionConfiguration.IsInverted.Us;
                    TheConditionConfiguration.DataTypeId.Us = 57;
                    TheConditionConfiguration.MaxVariable.Us = tempMax;
                    TheConditionConfiguration.MinVariable.Us = tempMin;
                    TheConditionConfiguration.IsInverted.Us = tempInvert;
                }
            }
        }
        // Base AfterLoad runs after the remap, so it sees the converted ids.
        base.AfterLoad(blockVersion);
    }

    public override void BlockStart()
    {
        base.BlockStart();

        // Gives both configurations a back reference to this block before the change callbacks are
        // wired.
        TheConditionConfiguration.SetAcb(this);
        TheActionConfiguration.SetAcb(this);

        // A control change can add or remove input stimuli, which flips IsConditionValid and so
        // this block's role. Every link on the construct is therefore recomputed.
        Control.SetChangeAction(new Action(this.MainConstruct.AcbProcessing.ForceReComputeAllAttachedACBs), false);
        Data.Priority.SetChangeAction(new Action<int, int, ChangeFunctionCallType>(PriorityChanged), false, false);
        Data.IsEnabled.SetChangeAction(new Action<bool, bool, ChangeFunctionCallType>(IsEnabledChanged), false, false);
        // Delay, range and search pattern changes only raise flags. The queue reset and the
        // target-list rebuild happen in the next PreResetNewFrame.
        Data.AffectDelay.SetChangeAction(new Action<float, float, ChangeFunctionCallType>(OnSetDelay), false, false);
        Data.AffectRange.SetChangeAction(new Action<int, int, ChangeFunctionCallType>(OnSetRange), false, false);
        Data.SearchPattern.SetChangeAction(new Action<string, string, ChangeFunctionCallType>(OnSetSearchPattern), false, false);
        TheActionConfiguration.SetChangeAction(new Action(OnActionConfigurationChanged), false);

        // Marker keyed by the local position. Its tooltip shows the action text with the same
        // colour rule as ActionDescription. A left click calls Execute, which sends a request when
        // running as a client.
        _dot = new DotSet<ControlBlock>(
            new Dot<ControlBlock>(LocalPosition.ToString() + "act", M.m<ControlBlock>("o"), M.m<ControlBlock>(t => new ToolTip(
                _locFile.Format("String_TriggerThisAcb", "Trigger this ACB (as the 'Test' button would)\n{0}",
                (t.TheActionConfiguration.Variable.TheVariableDescription.IsColor ? "<color=#" +
                    t.TheActionConfiguration.Variable.TheVariableDescription.GetHtmlColorTweaked(ActionValue) + 
                    _locFile.Get("String_Will", ">Will </color>", true) : _locFile.Get("String_Will2", "Will ", true)) + t.CurrentActionDescription), 200
            )))
            {
                OnLeftClick = t => t.Execute(),
                Colors = ColorScheme.Cyan
            });
        _dot.Range = DotRanges.BlockTypicalRange;

        OurCaster = new GridCasting(OurReturn);
    }

    public void OnActionConfigurationChanged()
    {
        // Acts only when an action type is set and it has a category. The category is cast to
        // ACB_ActionsCategory and its sub-category id becomes the selected target; otherwise
        // SelectedTarget keeps its previous value.
        if (((int)this.TheActionConfiguration.DataTypeId > 0) &&
            null != this.TheActionConfiguration.TheDataDesc.Category)
        {
            SelectedTarget = ((ACB_ActionsCategory)this.TheActionConfiguration.TheDataDesc.Category).TheCorrespondingSubCategoryDesc.DataId;
        }
    }

    public string GetStatus()
    {
        // Disabled comes before everything else, then executing, then a pending delay, then
        // cooldown. Only an enabled, idle block reports plain "Enabled".
        if (!Data.IsEnabled)
        {
            return _locFile.Get("Status_Disabled", "<color=red><b>Disabled</b></color>", true);
        }
        else
        {
            if (IsActivatedThisFrame || DeferredExecutions.Count > 0 && DeferredExecutions.Peek() - Time.time <= 0f)
            {
                return _locFile.Get("Status_Executing", "<color=lime><b>Executing</b></color>", true);
            }
            else if (DeferredExecutions.Count > 0)
            {
                return _locFile.Get("Status_DelayedExecution", "<color=cyan><i>Delayed execution in progress</i></color>", true);
            }
            else if (Time.time - LastActivationTime < (float)Data.MinActivationInterval)
            {
                return _locFile.Get("Status_TooSoon", "<color=grey>Cannot execute so soon</color>", true);
            }
            else
            {
                return _locFile.Get("Status_Enabled", "Enabled", true);
            }
        }
    }

    public void PreResetNewFrame()
    {
        // Clears the per-frame flags. The code expects this to run before TryActivate and
        // ReallyExecuteIfNecessary in each frame.
        IsActivatedThisFrame = false;
        IsDeferredThisFrame = false;

        // A forced condition is written straight into the cache as checked and passed, so
        // CheckCondition returns true this frame without calling the check function. Otherwise
        // both fields become false and the next check runs fresh.
        m_IsCheckResultOK = IsMustForceConditionToTrue;
        m_IsAlreadyChecked = IsMustForceConditionToTrue;

        if (m_IsMustResetDeferredExecutions)
        {
            DeferredExecutions.Clear();
            m_IsMustResetDeferredExecutions = false;
        }

        if (m_IsMustRegenerateBlocksToActivateList)
        {
            RegenerateBlocksToActivateList();
            m_IsMustRegenerateBlocksToActivateList = false;
        }
    }

    public void PostReset()
    {
        // Clears the user request, so a type-61 condition passes only in checks made before this
        // call.
        _userAskedForExecution = false;
    }

    /// <summary>
    /// Rebuilds the target list from scratch. A dead or disabled block, one without a valid action,
    /// or an action without a per-block function or an actions category ends up with an empty list.
    /// Candidates come from the sub-category's block getter on the main construct. Each must not be
    /// this block, must pass RangeCheck, and must have a name containing the search pattern.
    /// </summary>
    private void RegenerateBlocksToActivateList()
    {
        // Set before the early returns, so an emptied list is also reported to IsDesignToUpdate
        // readers.
        m_IsDesignToUpdate = true;
        AllBlocksToActivate.Clear();

        if (!IsAlive || !Data.IsEnabled)
            return;

        if (!IsActionValid)
            return;

        if (null == this.TheActionConfiguration.TheDataDesc.m_ActivateFunction)
            return;

        ACB_ActionsCategory theCategory = this.TheActionConfiguration.TheDataDesc.Category as ACB_ActionsCategory;
        if (null == theCategory)
            return;

        IEnumerable TheBlocksToAdd = theCategory.TheCorrespondingSubCategoryDesc.GetBlocksFunc.Invoke(MainConstruct);

        foreach (Block theBlockToAdd in TheBlocksToAdd)
        {
            if (this == theBlockToAdd as ControlBlock)
                continue;

            if (!RangeCheck(theBlockToAdd))
                continue;

            // The name filter is a case-sensitive substring test. For example, pattern "Left"
            // keeps "LeftWing" but not "leftwing".
            if (theBlockToAdd.IdSet.Name.Us.Contains(Data.SearchPattern))
                AllBlocksToActivate.Add(theBlockToAdd);
        }
    }

    public override void DrawWhenMouseEnabled(DrawOptions draw)
    {
        _dot.Draw(draw, this, GameWorldPosition);
    }

    /// <summary>
    /// Incremental counterpart of RegenerateBlocksToActivateList, with the same self, range and
    /// name tests. It adds a type test against the sub-category's BlocksType and a duplicate check,
    /// and returns true only when the block was actually added.
    /// </summary>
    public bool AddBlockToActivateList(Block TheBlockToAdd)
    {
        if (!IsAlive || !Data.IsEnabled)
            return false;

        if (!IsActionValid)
        {
            return false;
        }

        if (this == TheBlockToAdd as ControlBlock)
            return false; // don't affect yourself

        if (null == this.TheActionConfiguration.TheDataDesc.m_ActivateFunction)
        {
            return false;
        }

        if (((ACB_ActionsCategory)this.TheActionConfiguration.TheDataDesc.Category).TheCorrespondingSubCategoryDesc.BlocksType.IsAssignableFrom(TheBlockToAdd.GetType()))
        {
            if (!AllBlocksToActivate.Contains(TheBlockToAdd) && RangeCheck(TheBlockToAdd))
            {
                if (TheBlockToAdd.IdSet.Name.Us.Contains(Data.SearchPattern))
                {
                    AllBlocksToActivate.Add(TheBlockToAdd);
                    m_IsDesignToUpdate = true;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns false without touching the list when this block is dead, disabled or has no valid
    /// action, even if the block is listed. Otherwise it returns true only when an entry was
    /// removed.
    /// </summary>
    public bool RemoveBlockFromActivateList(Block TheBlockToRemove)
    {
        if (!IsAlive || !Data.IsEnabled)
            return false;

        if (!IsActionValid)
            return false;

        bool removed = AllBlocksToActivate.Remove(TheBlockToRemove);

        if (removed)
            m_IsDesignToUpdate = true;

        return removed;
    }

    public void OnSetRange(int newValue, int oldValue, ChangeFunctionCallType type)
    {
        m_IsMustRegenerateBlocksToActivateList = true;
    }

    public void OnSetDelay(float newValue, float oldValue, ChangeFunctionCallType type)
    {
        m_IsMustResetDeferredExecutions = true;
    }

    /// <summary>
    /// Enabling or disabling changes roles and targets, so this clears the queue, rebuilds the list
    /// and recomputes links. On enable, both configurations also restart their initialisation.
    /// </summary>
    private void IsEnabledChanged(bool newValue, bool oldValue, ChangeFunctionCallType type)
    {
        this.m_IsMustResetDeferredExecutions = true;
        this.m_IsMustRegenerateBlocksToActivateList = true;
        this.MainConstruct.AcbProcessing.ForceReComputeAllAttachedACBs();
        if (newValue)
        {
            TheConditionConfiguration.ResetInitialization();
            TheActionConfiguration.ResetInitialization();
        }
    }

    public void OnSetSearchPattern(string newValue, string oldValue, ChangeFunctionCallType type)
    {
        m_IsMustRegenerateBlocksToActivateList = true;
    }

    public void PriorityChanged(int newValue, int oldValue, ChangeFunctionCallType type)
    {
        // Re-inserts this block into the construct's ACB store after the priority changed, so the
        // store holds it with the new value.
        this.MainConstruct.iBlockTypeStorage.AcbStore.Remove(this);
        this.MainConstruct.iBlockTypeStorage.AcbStore.Add(this);
    }

    /// <summary>
    /// On the server this sets the forced-execution flag, as Execute does locally; the overload
    /// taking an int marks a user request instead. On clients both overloads do nothing.
    /// </summary>
    public override void SyncroniseUpdate()
    {
        if (Net.IsServer)
            ForceNextExecution();
    }

    public override void SyncroniseUpdate(int i1)
    {
        if (Net.IsServer)
            ProcessUserAskForExecution();
    }

    /// <summary>
    /// Maps a legacy input type and value onto the condition configuration. Threshold types become
    /// a window: "less than" puts the value in Max with Min at double.MinValue, and "greater than"
    /// puts it in Min with Max at double.MaxValue. Control-input types store a stimulus enum as the
    /// condition value, and none or unknown types clear every field to 0.
    /// </summary>
    private void ConvertCondition(enumControlBlockInputType OldInputType, double OldInputValue)
    {
        switch (OldInputType)
        {
            case enumControlBlockInputType.start:
            case enumControlBlockInputType.timeAfterSpawning:
                // start and timeAfterSpawning both map to id 1 with the old value as the condition
                // value. For timeAfterSpawning, SetParameters2 also adds that value to the delay.
                TheConditionConfiguration.DataTypeId.Us = 1;
                TheConditionConfiguration.ConditionVariable.Us = OldInputValue;
                TheConditionConfiguration.MinVariable.Us = 0;
                TheConditionConfiguration.MaxVariable.Us = 0;
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.damaged:
                TheConditionConfiguration.DataTypeId.Us = 2;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                TheConditionConfiguration.MinVariable.Us = 0;
                TheConditionConfiguration.MaxVariable.Us = 0;
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.altitudeLessThan:
            case enumControlBlockInputType.altitudeGreaterThan:
                TheConditionConfiguration.DataTypeId.Us = 3;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                // Example: altitudeLessThan with 200 gives Min double.MinValue and Max 200, while
                // altitudeGreaterThan with 200 gives Min 200 and Max double.MaxValue.
                if (enumControlBlockInputType.altitudeLessThan == OldInputType)
                {
                    TheConditionConfiguration.MinVariable.Us = double.MinValue;
                    TheConditionConfiguration.MaxVariable.Us = OldInputValue;
                }
                else
                {
                    TheConditionConfiguration.MinVariable.Us = OldInputValue;
                    TheConditionConfiguration.MaxVariable.Us = double.MaxValue;
                }
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.timer:
                TheConditionConfiguration.DataTypeId.Us = 4;
                TheConditionConfiguration.ConditionVariable.Us = OldInputValue;
                TheConditionConfiguration.MinVariable.Us = 0;
                TheConditionConfiguration.MaxVariable.Us = 0;
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.tripwireOn:
            case enumControlBlockInputType.tripwireOff:
                TheConditionConfiguration.DataTypeId.Us = 5;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                TheConditionConfiguration.MinVariable.Us = double.MinValue;
                TheConditionConfiguration.MaxVariable.Us = OldInputValue;
                // tripwireOff reuses the tripwireOn window and inverts the result.
                TheConditionConfiguration.IsInverted.Us = (enumControlBlockInputType.tripwireOff == OldInputType);
                break;
            case enumControlBlockInputType.healthLessThan:
            case enumControlBlockInputType.healthMoreThan:
                TheConditionConfiguration.DataTypeId.Us = 6;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                if (enumControlBlockInputType.healthLessThan == OldInputType)
                {
                    TheConditionConfiguration.MinVariable.Us = double.MinValue;
                    // Health values are scaled by 100, so 0.25 becomes 25.
                    TheConditionConfiguration.MaxVariable.Us = OldInputValue * 100;
                }
                else
                {
                    TheConditionConfiguration.MinVariable.Us = OldInputValue * 100;
                    TheConditionConfiguration.MaxVariable.Us = double.MaxValue;
                }
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.speedLessThan:
            case enumControlBlockInputType.speedMoreThan:
                TheConditionConfiguration.DataTypeId.Us = 10;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                if (enumControlBlockInputType.speedLessThan == OldInputType)
                {
                    TheConditionConfiguration.MinVariable.Us = double.MinValue;
                    TheConditionConfiguration.MaxVariable.Us = OldInputValue;
                }
                else
                {
                    TheConditionConfiguration.MinVariable.Us = OldInputValue;
                    TheConditionConfiguration.MaxVariable.Us = double.MaxValue;
                }
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.enemyRangeLessThan:
            case enumControlBlockInputType.enemyRangeGreaterThan:
            case enumControlBlockInputType.enemyRangeGreaterThanOrNoEnemy:
                TheConditionConfiguration.DataTypeId.Us = 17;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                // enemyRangeGreaterThanOrNoEnemy takes the less-than window and inverts it. It
                // passes whenever the "closer than the value" check fails, for example with value
                // 500 and the enemy at 800.
                if (enumControlBlockInputType.enemyRangeLessThan == OldInputType || enumControlBlockInputType.enemyRangeGreaterThanOrNoEnemy == OldInputType)
                {
                    TheConditionConfiguration.MinVariable.Us = double.MinValue;
                    TheConditionConfiguration.MaxVariable.Us = OldInputValue;
                }
                else if (enumControlBlockInputType.enemyRangeGreaterThan == OldInputType)
                {
                    TheConditionConfiguration.MinVariable.Us = OldInputValue;
                    TheConditionConfiguration.MaxVariable.Us = double.MaxValue;
                }
                TheConditionConfiguration.IsInverted.Us = (enumControlBlockInputType.enemyRangeGreaterThanOrNoEnemy == OldInputType);
                break;
            case enumControlBlockInputType.pitchLessThan:
            case enumControlBlockInputType.pitchGreaterThan:
                TheConditionConfiguration.DataTypeId.Us = 12;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                if (enumControlBlockInputType.pitchLessThan == OldInputType)
                {
                    TheConditionConfiguration.MinVariable.Us = double.MinValue;
                    TheConditionConfiguration.MaxVariable.Us = OldInputValue;
                }
                else
                {
                    TheConditionConfiguration.MinVariable.Us = OldInputValue;
                    TheConditionConfiguration.MaxVariable.Us = double.MaxValue;
                }
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.missileCloserThan:
                TheConditionConfiguration.DataTypeId.Us = 19;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                TheConditionConfiguration.MinVariable.Us = double.MinValue;
                TheConditionConfiguration.MaxVariable.Us = OldInputValue;
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.control_yawLeft:
            case enumControlBlockInputType.control_yawRight:
                TheConditionConfiguration.DataTypeId.Us = 20;
                // Control-input conditions keep min and max at 0 and store the matching stimulus
                // enum, cast to double, as the condition value.
                TheConditionConfiguration.ConditionVariable.Us = (enumControlBlockInputType.control_yawLeft == OldInputType) ? (double)enumStimulus.YawLeft : (double)enumStimulus.YawRight;
                TheConditionConfiguration.MinVariable.Us = 0;
                TheConditionConfiguration.MaxVariable.Us = 0;
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.fuelFractionBelow:
            case enumControlBlockInputType.fuelFractionAbove:
                TheConditionConfiguration.DataTypeId.Us = 7;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                if (enumControlBlockInputType.fuelFractionBelow == OldInputType)
                {
                    TheConditionConfiguration.MinVariable.Us = double.MinValue;
                    TheConditionConfiguration.MaxVariable.Us = OldInputValue;
                }
                else
                {
                    TheConditionConfiguration.MinVariable.Us = OldInputValue;
                    TheConditionConfiguration.MaxVariable.Us = double.MaxValue;
                }
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.batteryFractionBelow:
            case enumControlBlockInputType.batteryFractionAbove:
                TheConditionConfiguration.DataTypeId.Us = 8;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                if (enumControlBlockInputType.batteryFractionBelow == OldInputType)
                {
                    TheConditionConfiguration.MinVariable.Us = double.MinValue;
                    TheConditionConfiguration.MaxVariable.Us = OldInputValue;
                }
                else
                {
                    TheConditionConfiguration.MinVariable.Us = OldInputValue;
                    TheConditionConfiguration.MaxVariable.Us = double.MaxValue;
                }
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.ammoFractionBelow:
            case enumControlBlockInputType.ammoFractionAbove:
                TheConditionConfiguration.DataTypeId.Us = 9;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                if (enumControlBlockInputType.ammoFractionBelow == OldInputType)
                {
                    TheConditionConfiguration.MinVariable.Us = double.MinValue;
                    TheConditionConfiguration.MaxVariable.Us = OldInputValue;
                }
                else
                {
                    TheConditionConfiguration.MinVariable.Us = OldInputValue;
                    TheConditionConfiguration.MaxVariable.Us = double.MaxValue;
                }
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.powerFractionBelow:
            case enumControlBlockInputType.powerFractionAbove:
                TheConditionConfiguration.DataTypeId.Us = 14;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                if (enumControlBlockInputType.powerFractionBelow == OldInputType)
                {
                    TheConditionConfiguration.MinVariable.Us = double.MinValue;
                    TheConditionConfiguration.MaxVariable.Us = OldInputValue;
                }
                else
                {
                    TheConditionConfiguration.MinVariable.Us = OldInputValue;
                    TheConditionConfiguration.MaxVariable.Us = double.MaxValue;
                }
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.rollLessThan:
            case enumControlBlockInputType.rollGreaterThan:
                TheConditionConfiguration.DataTypeId.Us = 13;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                if (enumControlBlockInputType.rollLessThan == OldInputType)
                {
                    TheConditionConfiguration.MinVariable.Us = double.MinValue;
                    TheConditionConfiguration.MaxVariable.Us = OldInputValue;
                }
                else
                {
                    TheConditionConfiguration.MinVariable.Us = OldInputValue;
                    TheConditionConfiguration.MaxVariable.Us = double.MaxValue;
                }
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.control_rollLeft:
            case enumControlBlockInputType.control_rollRight:
                TheConditionConfiguration.DataTypeId.Us = 21;
                TheConditionConfiguration.ConditionVariable.Us = (enumControlBlockInputType.control_rollLeft == OldInputType) ? (double)enumStimulus.RollLeft : (double)enumStimulus.RollRight;
                TheConditionConfiguration.MinVariable.Us = 0;
                TheConditionConfiguration.MaxVariable.Us = 0;
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.control_noseUp:
            case enumControlBlockInputType.control_noseDown:
                TheConditionConfiguration.DataTypeId.Us = 22;
                TheConditionConfiguration.ConditionVariable.Us = (enumControlBlockInputType.control_noseUp == OldInputType) ? (double)enumStimulus.PitchUp : (double)enumStimulus.PitchDown;
                TheConditionConfiguration.MinVariable.Us = 0;
                TheConditionConfiguration.MaxVariable.Us = 0;
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.control_forwards:
            case enumControlBlockInputType.control_backwards:
                TheConditionConfiguration.DataTypeId.Us = 23;
                TheConditionConfiguration.ConditionVariable.Us = (enumControlBlockInputType.control_forwards == OldInputType) ? (double)enumStimulus.MoveForwards : (double)enumStimulus.MoveBackwards;
                TheConditionConfiguration.MinVariable.Us = 0;
                TheConditionConfiguration.MaxVariable.Us = 0;
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.heightAboveTerrainAndSeaLessThan:
            case enumControlBlockInputType.heightAboveTerrainAndSeaGreaterThan:
                TheConditionConfiguration.DataTypeId.Us = 15;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                if (enumControlBlockInputType.heightAboveTerrainAndSeaLessThan == OldInputType)
                {
                    TheConditionConfiguration.MinVariable.Us = double.MinValue;
                    TheConditionConfiguration.MaxVariable.Us = OldInputValue;
                }
                else
                {
                    TheConditionConfiguration.MinVariable.Us = OldInputValue;
                    TheConditionConfiguration.MaxVariable.Us = double.MaxValue;
                }
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.heightAboveTerrainGreaterThan:
            case enumControlBlockInputType.heightAboveTerrainLessThan:
                TheConditionConfiguration.DataTypeId.Us = 16;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                if (enumControlBlockInputType.heightAboveTerrainLessThan == OldInputType)
                {
                    TheConditionConfiguration.MinVariable.Us = double.MinValue;
                    TheConditionConfiguration.MaxVariable.Us = OldInputValue;
                }
                else
                {
                    TheConditionConfiguration.MinVariable.Us = OldInputValue;
                    TheConditionConfiguration.MaxVariable.Us = double.MaxValue;
                }
                TheConditionConfiguration.IsInverted.Us = false;
                break;
            case enumControlBlockInputType.anyEnemyAboveAltitude:
            case enumControlBlockInputType.anyEnemyBelowAltitude:
                TheConditionConfiguration.DataTypeId.Us = 18;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                if (enumControlBlockInputType.anyEnemyBelowAltitude == OldInputType)
                {
                    TheConditionConfiguration.MinVariable.Us = double.MinValue;
                    TheConditionConfiguration.MaxVariable.Us = OldInputValue;
                }
                else
                {
                    TheConditionConfiguration.MinVariable.Us = OldInputValue;
                    TheConditionConfiguration.MaxVariable.Us = double.MaxValue;
                }
                TheConditionConfiguration.IsInverted.Us = false;
                break;

            case enumControlBlockInputType.none:
            default:
                TheConditionConfiguration.DataTypeId.Us = 0;
                TheConditionConfiguration.ConditionVariable.Us = 0;
                TheConditionConfiguration.MinVariable.Us = 0;
                TheConditionConfiguration.MaxVariable.Us = 0;
                TheConditionConfiguration.IsInverted.Us = false;
                break;
        }
    }

    private void ConvertAction(enumControlBlockAffectedType OldAffectedType, enumControlBlockAffectType OldAffectType, double OldAffectValue)
    {
        // Wireless transmitter and receiver targets are decided by the affected type alone and
        // return early. Every other case is chosen by the affect type.
        if (OldAffectedType == enumControlBlockAffectedType.wirelessTransmitters)
        {
            TheActionConfiguration.DataTypeId.Us = 41;
            TheActionConfiguration.Variable.Us = OldAffectValue;
            return;
        }
        else if (OldAffectedType == enumControlBlockAffectedType.wirelessReceivers)
        {
            TheActionConfiguration.DataTypeId.Us = 42;
            TheActionConfiguration.Variable.Us = OldAffectValue;
            return;
        }

        switch (OldAffectType)
        {
            case enumControlBlockAffectType.airpumpOn:
                TheActionConfiguration.DataTypeId.Us = 1;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.airpumpOff:
                TheActionConfiguration.DataTypeId.Us = 2;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.airpumpSetTo:
                TheActionConfiguration.DataTypeId.Us = 3;
                // Set-to, desired speed, engine output, drive and burn values are scaled by 100,
                // so 0.4 becomes 40. Light intensity further down is scaled by 10.
                TheActionConfiguration.Variable.Us = OldAffectValue * 100;
                break;
            case enumControlBlockAffectType.deployBalloons:
                TheActionConfiguration.DataTypeId.Us = 7;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.releaseBalloons:
                TheActionConfiguration.DataTypeId.Us = 8;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.hydrofoilSetTo:
                TheActionConfiguration.DataTypeId.Us = 9;
                TheActionConfiguration.Variable.Us = OldAffectValue;
                break;
            case enumControlBlockAffectType.AIMainframeOn:
                TheActionConfiguration.DataTypeId.Us = 11;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.AIMainframeOff:
                TheActionConfiguration.DataTypeId.Us = 10;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.AIMainframeCombat:
                TheActionConfiguration.DataTypeId.Us = 12;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.AIMainframePatrol:
                TheActionConfiguration.DataTypeId.Us = 13;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.AIMainframeFleet:
                TheActionConfiguration.DataTypeId.Us = 14;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.spawnerSpawn:
                TheActionConfiguration.DataTypeId.Us = 27;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.spinblockRotateTo:
                TheActionConfiguration.DataTypeId.Us = 17;
                TheActionConfiguration.Variable.Us = OldAffectValue;
                break;
            case enumControlBlockAffectType.spinblockRotateSpeed:
                TheActionConfiguration.DataTypeId.Us = 18;
                TheActionConfiguration.Variable.Us = OldAffectValue;
                break;
            case enumControlBlockAffectType.spinblockInstaSpin:
                TheActionConfiguration.DataTypeId.Us = 20;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.spinblockInstaSpinReverse:
                TheActionConfiguration.DataTypeId.Us = 21;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.spinblockRotateSpeedIfContinuous:
                TheActionConfiguration.DataTypeId.Us = 19;
                TheActionConfiguration.Variable.Us = OldAffectValue;
                break;
            case enumControlBlockAffectType.desiredSpeedAll:
                TheActionConfiguration.DataTypeId.Us = 24;
                TheActionConfiguration.Variable.Us = OldAffectValue * 100;
                break;
            case enumControlBlockAffectType.desiredSpeedWater:
                TheActionConfiguration.DataTypeId.Us = 25;
                TheActionConfiguration.Variable.Us = OldAffectValue * 100;
                break;
            case enumControlBlockAffectType.desiredSpeedAir:
                TheActionConfiguration.DataTypeId.Us = 26;
                TheActionConfiguration.Variable.Us = OldAffectValue * 100;
                break;
            case enumControlBlockAffectType.tractorBeamRelease:
                TheActionConfiguration.DataTypeId.Us = 28;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.tractorBeamHold:
                TheActionConfiguration.DataTypeId.Us = 29;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.tractorBeamMothershipDock:
                TheActionConfiguration.DataTypeId.Us = 31;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.tractorBeamMothershipUndock:
                TheActionConfiguration.DataTypeId.Us = 30;
                TheActionConfiguration.Variable.Us = 0;
                break;

            // shieldsOff, shieldsReflect, shieldLaserAbosrb and fuelEngineMaxRelativeRpm leave the
            // action id and value as they were, while shieldsDisrupt clears both to 0.
            case enumControlBlockAffectType.shieldsOff:
                break;
            case enumControlBlockAffectType.shieldsDisrupt:
                TheActionConfiguration.DataTypeId.Us = 0;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.shieldsReflect:
                break;
            case enumControlBlockAffectType.shieldLaserAbosrb:
                break;
            case enumControlBlockAffectType.shieldExcessDrive:
                TheActionConfiguration.DataTypeId.Us = 33;
                TheActionConfiguration.Variable.Us = OldAffectValue;
                break;
            case enumControlBlockAffectType.shieldExternalDriveFactor:
                TheActionConfiguration.DataTypeId.Us = 34;
                TheActionConfiguration.Variable.Us = OldAffectValue;
                break;
            case enumControlBlockAffectType.enemySimulatorActivate:
                TheActionConfiguration.DataTypeId.Us = 35;
                TheActionConfiguration.Variable.Us = OldAffectValue;
                break;
            case enumControlBlockAffectType.enemySimulatorDeactivate:
                TheActionConfiguration.DataTypeId.Us = 36;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.aerialAiNominalAltitude:
                TheActionConfiguration.DataTypeId.Us = 38;
                TheActionConfiguration.Variable.Us = OldAffectValue;
                break;
            case enumControlBlockAffectType.aerialAiMinimumAltitude:
                TheActionConfiguration.DataTypeId.Us = 37;
                TheActionConfiguration.Variable.Us = OldAffectValue;
                break;
            case enumControlBlockAffectType.electricEnginesOutput:
                TheActionConfiguration.DataTypeId.Us = 39;
                TheActionConfiguration.Variable.Us = OldAffectValue * 100;
                break;
            case enumControlBlockAffectType.weaponsFire:
                TheActionConfiguration.DataTypeId.Us = 40;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.propulsionBlocksDrive:
                TheActionConfiguration.DataTypeId.Us = 43;
                TheActionConfiguration.Variable.Us = OldAffectValue * 100;
                break;
            case enumControlBlockAffectType.pidgpstimulusvalue:
                TheActionConfiguration.DataTypeId.Us = 46;
                TheActionConfiguration.Variable.Us = OldAffectValue;
                break;
            case enumControlBlockAffectType.fuelEngineBatteryCharge:
                TheActionConfiguration.DataTypeId.Us = 48;
                TheActionConfiguration.Variable.Us = OldAffectValue;
                break;
            case enumControlBlockAffectType.fuelEngineMaxRelativeRpm:
                break;
            case enumControlBlockAffectType.lightIntensity:
                TheActionConfiguration.DataTypeId.Us = 49;
                TheActionConfiguration.Variable.Us = OldAffectValue * 10;
                break;
            case enumControlBlockAffectType.controlStimulusKeyPressAlpha:
                TheActionConfiguration.DataTypeId.Us = 50;
                // Old letter keys are mapped to the new stimulus enum by name. A letter not listed
                // leaves the enum value at 0.
                enumStimulusACBValues TheStimulus = (enumStimulusACBValues)0;
                switch ((enumStimulusOldACBValues)OldAffectValue)
                {
                    case enumStimulusOldACBValues.G:
                        TheStimulus = enumStimulusACBValues.G;
                        break;
                    case enumStimulusOldACBValues.H:
                        TheStimulus = enumStimulusACBValues.H;
                        break;
                    case enumStimulusOldACBValues.I:
                        TheStimulus = enumStimulusACBValues.I;
                        break;
                    case enumStimulusOldACBValues.J:
                        TheStimulus = enumStimulusACBValues.J;
                        break;
                    case enumStimulusOldACBValues.K:
                        TheStimulus = enumStimulusACBValues.K;
                        break;
                    case enumStimulusOldACBValues.L:
                        TheStimulus = enumStimulusACBValues.L;
                        break;
                    case enumStimulusOldACBValues.O:
                        TheStimulus = enumStimulusACBValues.O;
                        break;
                    case enumStimulusOldACBValues.T:
                        TheStimulus = enumStimulusACBValues.T;
                        break;
                    case enumStimulusOldACBValues.U:
                        TheStimulus = enumStimulusACBValues.U;
                        break;
                    case enumStimulusOldACBValues.Y:
                        TheStimulus = enumStimulusACBValues.Y;
                        break;
                    default:
                        break;
                }
                TheActionConfiguration.Variable.Us = (double)TheStimulus;
                break;
            case enumControlBlockAffectType.warpdriveSetTargetDistance:
                TheActionConfiguration.DataTypeId.Us = 51;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.warpdriveWarp:
                TheActionConfiguration.DataTypeId.Us = 52;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.warpdriveSetChargeRate:
                TheActionConfiguration.DataTypeId.Us = 53;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.heliumpumpOn:
                TheActionConfiguration.DataTypeId.Us = 4;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.heliumpumpOff:
                TheActionConfiguration.DataTypeId.Us = 5;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.heliumpumpSetTo:
                TheActionConfiguration.DataTypeId.Us = 6;
                TheActionConfiguration.Variable.Us = OldAffectValue * 100;
                break;
            case enumControlBlockAffectType.boilerBurnSet:
                TheActionConfiguration.DataTypeId.Us = 54;
                TheActionConfiguration.Variable.Us = OldAffectValue * 100;
                break;
            case enumControlBlockAffectType.pistonExtension:
                TheActionConfiguration.DataTypeId.Us = 22;
                TheActionConfiguration.Variable.Us = OldAffectValue;
                break;
            case enumControlBlockAffectType.pistonVelocity:
                TheActionConfiguration.DataTypeId.Us = 23;
                TheActionConfiguration.Variable.Us = OldAffectValue;
                break;
            case enumControlBlockAffectType.ACB_On:
                TheActionConfiguration.DataTypeId.Us = 15;
                TheActionConfiguration.Variable.Us = 0;
                break;
            case enumControlBlockAffectType.ACB_Off:
                TheActionConfiguration.DataTypeId.Us = 16;
                TheActionConfiguration.Variable.Us = 0;
                break;
            default:
                TheActionConfiguration.DataTypeId.Us = 0;
                TheActionConfiguration.Variable.Us = 0;
                break;
        }
    }

    public override void SetParameters1(Vector4 parameters)
    {
        // An all-zero vector carries no legacy data and is ignored, which leaves m_IsOldACB
        // untouched.
        if (Vector4.zero == parameters)
            return;

        // Only stores the old types, because the matching values arrive in the second vector.
        // Conversion waits for SetParameters2 or FinishConversionwithEmptyValues.
        m_IsOldACB = true;

        m_OldInputTypeTemp = (enumControlBlockInputType)parameters.x;
        m_OldAffectedTypeTemp = (enumControlBlockAffectedType)parameters.y;
        m_OldAffectTypeTemp = (enumControlBlockAffectType)parameters.z;
        Data.AffectRange.Us = (int)parameters.w;
    }

    public override void SetParameters2(Vector4 parameters)
    {
        if (Vector4.zero == parameters)
            return;

        if (!m_IsOldACB)
        {
            // Without a first vector no range was read, so the whole-construct sentinel is used.
            Data.AffectRange.Us = MAX_ACB_RANGE;
        }

        ConvertCondition(m_OldInputTypeTemp, parameters.x);
        ConvertAction(m_OldAffectedTypeTemp, m_OldAffectTypeTemp, parameters.y);
        // Example: timeAfterSpawning with x 5 and z 2 gives a delay of 7. Other input types keep z
        // alone.
        Data.AffectDelay.Us = parameters.z + ((enumControlBlockInputType.timeAfterSpawning == m_OldInputTypeTemp) ? parameters.x : 0);
        // A w of 0 means enabled; any other value disables the block.
        Data.IsEnabled.Us = (0 == parameters.w);

        // The interval is the delay minus 0.1, so delay 2 gives 1.9. Delay 0 gives -0.1, which no
        // non-negative elapsed time falls below.
        Data.MinActivationInterval.Us = (parameters.z - 0.1f);

        m_IsOldACB = false;
    }

    public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
    {
        base.SetExtraInfo(v);
        // Reads the square-delimited group first. With at least four entries it reads priority,
        // enabled, delay and range in that order, and a fifth entry adds the minimum interval.
        // Fewer than four entries leaves all five settings untouched.
        if (v.FindDelimiterAndSpoolToIt(DelimiterType.Square))
        {
            int numOfExpectedSquareExtraInfo = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Square, false);

            if (numOfExpectedSquareExtraInfo >= 4)
            {
                Data.Priority.Us = v.GetNextInt();
                Data.IsEnabled.Us = v.GetNextBool();
                Data.AffectDelay.Us = v.GetNextFloat();
                Data.AffectRange.Us = v.GetNextInt();
                if (numOfExpectedSquareExtraInfo >= 5)
                    Data.MinActivationInterval.Us = v.GetNextFloat();
            }
        }

        // Each configuration then reads its own part of the stream, in this order, after the
        // square group.
        TheConditionConfiguration.SetExtraInfo(v, this);
        TheActionConfiguration.SetExtraInfo(v, this);

        // SelectedTarget is derived from the action type just read rather than stored, with -1
        // when no action type is set.
        if ((int)TheActionConfiguration.DataTypeId > 0)
            SelectedTarget = ((ACB_ActionsCategory)TheActionConfiguration.TheDataDesc.Category).TheCorrespondingSubCategoryDesc.DataId;
        else
            SelectedTarget = -1;

        // An optional longitude-delimited group supplies the search pattern. Without it, the
        // current pattern stays.
        if (v.FindDelimiterAndSpoolToIt(DelimiterType.Longitude, false))
        {
            int numOfExpectedLongitude = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Longitude, false);
            if (numOfExpectedLongitude >= 1)
                Data.SearchPattern.Us = v.GetNextString();
        }

    }

    public override void FinalOptionalInitialisationStage()
    {
        base.FinalOptionalInitialisationStage();

        // The two flags and the link recomputation make the next frame start from a fresh queue,
        // target list and set of links.
        m_IsMustResetDeferredExecutions = true;
        m_IsMustRegenerateBlocksToActivateList = true;
        this.MainConstruct.AcbProcessing.ForceReComputeAllAttachedACBs();

        _hasOnLoadedOrBuiltTriggered = false;
        // Type 1 is forced true until TryActivate or ForceActivate clears the force. Type 58 is
        // forced here too when every block of the construct, subconstructs included, is alive
        // (fraction exactly 1). Setting the flag keeps CheckCondition from firing it a second
        // time.
        if (1 == this.TheConditionConfiguration.DataTypeId.Us)
        {
            IsMustForceConditionToTrue = true;
        }
        else if ((58 == this.TheConditionConfiguration.DataTypeId.Us) &&
                (1 == this.MainConstruct.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables()))
        {
            _hasOnLoadedOrBuiltTriggered = true;
            IsMustForceConditionToTrue = true;
        }
    }

    private bool CheckCondition()
    {
        // Returns the cached result when this frame already checked. Otherwise a disabled block,
        // or one without a valid condition or condition type id, fails.
        if (m_IsAlreadyChecked)
            return m_IsCheckResultOK;

        if (!IsConditionValid || !Data.IsEnabled)
            return false;

        // A stimulus-only block fails here. It passes only when RunControl has forced the
        // condition, which PreResetNewFrame turns into a cached true.
        if (this.TheConditionConfiguration.TheDataDesc.DataId <= 0)
            return false;

        // Types without a check function are handled by id: 58 fires once when the construct is
        // fully intact, 61 passes while a user request is pending, and any other id fails.
        if (null == this.TheConditionConfiguration.TheDataDesc.CheckFunction)
        {
            if (58 == this.TheConditionConfiguration.DataTypeId.Us)
            {
                // This true result is not cached, and the flag is already set, so a second call in
                // the same frame falls through to false.
                if (!_hasOnLoadedOrBuiltTriggered && (1 ==
                    this.MainConstruct.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables()))
                {
                    _hasOnLoadedOrBuiltTriggered = true;
                    return true;
                }
            }
            else if (61 == this.TheConditionConfiguration.DataTypeId.Us)
            {
                // The result is cached for the rest of the frame, like any other check.
                m_IsAlreadyChecked = true;
                m_IsCheckResultOK = _userAskedForExecution;
                return _userAskedForExecution;
            }
            return false;
        }

        ClosestBlock = null;
        bool IsCheckResultOK = TheConditionConfiguration.TheDataDesc.CheckFunction.Invoke(this);
        // Called after every real check. ResetInitialization in IsEnabledChanged and StateChanged
        // is its counterpart.
        TheConditionConfiguration.InitializationDone();

        // Inversion applies only when the description allows it, so IsInverted is ignored for
        // types that cannot be inverted.
        if (TheConditionConfiguration.TheDataDesc.IsCanBeInverted && (bool)TheConditionConfiguration.IsInverted)
            IsCheckResultOK = !IsCheckResultOK;

        m_IsAlreadyChecked = true;
        m_IsCheckResultOK = IsCheckResultOK;
        return IsCheckResultOK;
    }

    public void TryActivate()
    {
        // Applies an AND across this block and each attached condition block, and any failure
        // stops before anything is marked. When all pass, this block and every attached action
        // block with a valid action are marked through ForceActivate, each with its own delay.
        if (!CheckCondition())
            return;

        // The force is consumed as soon as this block's own condition passes, even if an attached
        // condition fails afterwards.
        IsMustForceConditionToTrue = false;

        foreach (ControlBlock OtherACB in AllAttachedConditionACBs)
        {
            if (!OtherACB.CheckCondition())
                return;
        }

        ForceActivate(false);
        foreach (ControlBlock OtherACB in AllAttachedActionACBs)
        {
            if (OtherACB.IsActionValid)
                OtherACB.ForceActivate(false);
        }
    }

    public void ForceActivate(bool IsIgnoreDelay)
    {
        {
            // Both force flags are consumed on every call, including calls that return early
            // because the block is disabled or has no valid action.
            IsMustForceNextExecution = false;
            IsMustForceConditionToTrue = false;

            if (!Data.IsEnabled)
                return;

            if (!IsActionValid)
                return;

            // The delay applies unless ignored and AffectDelay is positive. Example: delay 2.5 at
            // TimeCache 40 queues 42.5 and sets IsDeferredThisFrame, so a second call in the same
            // frame adds nothing. With no delay, a repeat call finds IsActivatedThisFrame already
            // set.
            bool TryToUseDelay = !IsIgnoreDelay && ((float)Data.AffectDelay > 0);
            if (IsActivatedThisFrame && !TryToUseDelay)
                return;

            if (IsDeferredThisFrame && TryToUseDelay)
                return;

            if (TryToUseDelay)
            {
                IsDeferredThisFrame = true;
                DeferredExecutions.Enqueue(GameTimer.Instance.TimeCache + (float)Data.AffectDelay);
            }
            else
            {
                IsActivatedThisFrame = true;
            }
        }
    }

    public void ReallyExecuteIfNecessary()
    {
        if (IsActivatedThisFrame)
        {
            // Inside MinActivationInterval the mark is dropped. Example: last run 10.0, interval
            // 1.5 and now 11.0 give 1.0 < 1.5, so nothing runs.
            if (GameTimer.Instance.TimeCache - LastActivationTime < (float)Data.MinActivationInterval)
            {
                IsActivatedThisFrame = false;
                return;
            }

            // The time is stamped before the action is invoked. Clients therefore still track
            // cooldown even though only non-clients invoke anything.
            LastActivationTime = GameTimer.Instance.TimeCache;
            if (!Net.IsClient)
            {
                // The per-block function is called once for each target, in list order. Otherwise
                // the generic function is called once with this block, and with neither function
                // set an error is logged.
                if (null != TheActionConfiguration.TheDataDesc.m_ActivateFunction)
                {
                    foreach (Block BlockToActivate in AllBlocksToActivate)
                    {
                        TheActionConfiguration.TheDataDesc.m_ActivateFunction.Invoke(BlockToActivate, this);
                    }
                }
                else if (null != TheActionConfiguration.TheDataDesc.m_ActivateGenericFunction)
                {
                    TheActionConfiguration.TheDataDesc.m_ActivateGenericFunction.Invoke(this);
                }
                else
                {
                    AdvLogger.LogError("No blocks-specific function or generic function for the action of an ACB", LogOptions.LogToConsole);
                }
            }

            TheActionConfiguration.InitializationDone();
        }
    }

    public bool RangeCheck(IBlock B)
    {
        // A null or dead block is never in range.
        if (B == null || !B.IsAlive)
            return false;

        IAllConstructBlock fromConstruct = GetConstructableOrSubConstructable();
        IAllConstructBlock toConstruct = B.GetConstructableOrSubConstructable();

        // ACB affects the entire construct
        if (MAX_ACB_RANGE == Data.AffectRange)
        {
            // they're the same construct:
            if (toConstruct == fromConstruct)
            {
                // return false if the ACB affects its own subconstruct
                return (null == SubConstruct) || (SubConstruct.ActiveBlock != B as Block);
            }
            else
            {
                if (toConstruct.IsMain) return false;

                foreach (SubConstruct otherSubConstruct in GetConstructableOrSubConstructable().AllBasicsRestricted.AllSubconstructsBelowUs)
                {
                    if (B.SubConstruct == otherSubConstruct)
                        return true;
                }
                return false;
            }
        }
        else
        {
            // ACB affects a smaller range of blocks.
            Vector3i posOfOtherBlock = B.LocalPosition;

            // They're the same construct:
            if (toConstruct == fromConstruct)
            {
                // return false if the ACB affects its own subconstruct
                if (null != SubConstruct && SubConstruct.ActiveBlock == B as Block)
                {
                    return false;
                }
            }
            else
            {
                if ((toConstruct as AllConstruct).Parent != fromConstruct)
                {
                    return false;
                }

                // For a child subconstruct, its spawn position in this construct's coordinates is
                // used instead of the block position, so every block of that subconstruct measures
                // the same distance.
                posOfOtherBlock = B.SubConstruct.SpawnedLocalPosition;
            }

            Vector3i offset = LocalPosition - posOfOtherBlock;
            // Example: offset (3, -2, 1) sums to 6, so range 7 passes and range 6 fails.
            return Math.Abs(offset.x) + Math.Abs(offset.y) + Math.Abs(offset.z) < (int)Data.AffectRange;
        }
    }

    public override void Secondary(Transform T)
    {
        // For a user-activated condition outside active build mode, the interaction requests
        // execution. In build mode, or for any other condition, it opens the configuration UI.
        if ((ACB_ConditionDesc.CONDITION_USER_ACTIVATED == this.TheConditionConfiguration.DataTypeId) &&
            (SeltaVel.Ftd.Avatar.Build.cBuild.GetSingleton() is null ||
            SeltaVel.Ftd.Avatar.Build.cBuild.GetSingleton().buildMode != enumBuildMode.active))
        {
            UserAskForExecution();
        }
        else
        {
            new AcbUi(this).ActivateGui(GuiActivateType.None);
        }
    }

    public static void ReComputeAllAttachedACBs(IMainConstructBlock TheMainConstruct)
    {
        // Clears the links of every ACB in the store, and then only masters gather neighbours, so
        // slaves end with empty lists. Each master also raises its design-update flag.
        List<ControlBlock> AllACBs = TheMainConstruct.iBlockTypeStorage.AcbStore.Blocks;
        for (int i = 0; i < AllACBs.Count; ++i)
        {
            ControlBlock TheCurrentACB = AllACBs[i];
            TheCurrentACB.AllAttachedConditionACBs.Clear();
            TheCurrentACB.AllAttachedActionACBs.Clear();
            if (TheCurrentACB.IsMaster)
            {
                TheCurrentACB.m_IsDesignToUpdate = true;
                TheCurrentACB.GetAllNeighbors(((ControlBlock TheACB) => TheACB.IsSlaveCondition), TheCurrentACB.AllAttachedConditionACBs);
                TheCurrentACB.GetAllNeighbors(((ControlBlock TheACB) => TheACB.IsSlaveAction), TheCurrentACB.AllAttachedActionACBs);
            }
        }
    }

    private void GetAllNeighbors(Func<ControlBlock, bool> TestToApply, List<ControlBlock> TheListToFill)
    {
        // Depth-first flood fill over the six face neighbours, starting at this master. It moves
        // only through alive blocks that have exactly one of condition or action, so masters and
        // other blocks stop the chain. The visited set gives each block one visit, so loops in the
        // chain end.
        if (!IsMaster)
        {
            TheListToFill.Clear();
            return;
        }

        // Positions are looked up in this block's own construct or subconstruct, so chains stay
        // within it.
        IAllBasicsRestricted TheBlockToConstructArray = GetConstructableOrSubConstructable().AllBasicsRestricted;


        m_AlreadyVisitedACBs.Clear();

        m_AllACBsToExplore.Clear();
        m_AllACBsToExplore.Push(this);

        while (m_AllACBsToExplore.Count > 0)
        {
            ControlBlock CurrentACB = m_AllACBsToExplore.Pop();
            Vector3i currentPosition = CurrentACB.LocalPosition;
            ProcessNeighbor(TheBlockToConstructArray, currentPosition + Vector3i.back, TestToApply, TheListToFill);
            ProcessNeighbor(TheBlockToConstructArray, currentPosition + Vector3i.forward, TestToApply, TheListToFill);
            ProcessNeighbor(TheBlockToConstructArray, currentPosition + Vector3i.left, TestToApply, TheListToFill);
            ProcessNeighbor(TheBlockToConstructArray, currentPosition + Vector3i.right, TestToApply, TheListToFill);
            ProcessNeighbor(TheBlockToConstructArray, currentPosition + Vector3i.up, TestToApply, TheListToFill);
            ProcessNeighbor(TheBlockToConstructArray, currentPosition + Vector3i.down, TestToApply, TheListToFill);
        }
    }

    private void ProcessNeighbor(IAllBasicsRestricted TheBlockToConstructArray, Vector3i ThePosition,
        Func<ControlBlock, bool> TestToApply, List<ControlBlock> TheListToFill)
    {
        ControlBlock AcbToProcess = TheBlockToConstructArray.GetBlockViaLocalPosition(ThePosition) as ControlBlock;
        if (null != AcbToProcess && AcbToProcess.IsAlive &&
            ((AcbToProcess.IsConditionValid && !AcbToProcess.IsActionValid) || (!AcbToProcess.IsConditionValid && AcbToProcess.IsActionValid))
            && !m_AlreadyVisitedACBs.Contains(AcbToProcess))
        {
            m_AllACBsToExplore.Push(AcbToProcess);
            m_AlreadyVisitedACBs.Add(AcbToProcess);
            // Disabled slaves still carry the chain to blocks beyond them but are not added. Only
            // blocks matching TestToApply join the list; for example, a slave action lying between
            // the master and a slave condition still links that condition.
            if (AcbToProcess.Data.IsEnabled && TestToApply(AcbToProcess))
                TheListToFill.Add(AcbToProcess);
        }
    }

    public override void PlacedAsPrefab()
    {
        base.PlacedAsPrefab();

        // A prefab that only delivered the first legacy vector finishes its conversion with zero
        // values.
        if (m_IsOldACB)
            FinishConversionwithEmptyValues();
    }

    private void FinishConversionwithEmptyValues()
    {
        // Uses zero condition and action values, enabled, no delay and no interval. The range read
        // in SetParameters1 is kept.
        ConvertCondition(m_OldInputTypeTemp, 0);
        ConvertAction(m_OldAffectedTypeTemp, m_OldAffectTypeTemp, 0);
        Data.AffectDelay.Us = 0;
        Data.IsEnabled.Us = true;

        Data.MinActivationInterval.Us = 0;

        m_IsOldACB = false;
    }

    public override void StateChanged(IBlockStateChange change)
    {
        if (change.HasTakenSomeDamage)
        {
            // Damage forces type-2 conditions true for the next frame.
            if (2 == this.TheConditionConfiguration.DataTypeId.Us)
                IsMustForceConditionToTrue = true;
        }

        base.StateChanged(change);

        MainConstruct.iBlockTypeStorage.RendersWhenHudExtended.AddRemove(change, this);

        // When the block joins the construct, any pending legacy conversion is finished, the block
        // registers in the ACB store and with every controller, and queue, list and initialisation
        // are reset. When it leaves, it unregisters and raises the same two flags.
        if (change.IsAvailableToConstruct)
        {
            if (m_IsOldACB)
                FinishConversionwithEmptyValues();

            MainConstruct.iBlockTypeStorage.AcbStore.Add(this);
            m_IsMustResetDeferredExecutions = true;
            m_IsMustRegenerateBlocksToActivateList = true;
            TheConditionConfiguration.ResetInitialization();
            TheActionConfiguration.ResetInitialization();

            foreach (AcbController acbController in MainConstruct.iBlockTypeStorage.AcbControllerStore.Blocks)
            {
                acbController.AddACB(this);
            }
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.iBlockTypeStorage.AcbStore.Remove(this);
            m_IsMustResetDeferredExecutions = true;
            m_IsMustRegenerateBlocksToActivateList = true;
            foreach (AcbController acbController in MainConstruct.iBlockTypeStorage.AcbControllerStore.Blocks)
            {
                acbController.RemoveACB(this);
            }
        }
    }

    /// <summary>
    /// Set by Execute on non-clients and by the server's SyncroniseUpdate, and cleared by
    /// ForceActivate.
    /// </summary>
    public bool IsMustForceNextExecution { get; private set; } = false;
    private bool _userAskedForExecution = false;

    /// <summary>
    /// Set by RunControl, damage and initialisation, and cleared by TryActivate and ForceActivate.
    /// PreResetNewFrame turns it into a passed, cached check.
    /// </summary>
    public bool IsMustForceConditionToTrue { get; set; } = false;

    public void UserAskForExecution()
    {
        // Clients send a block sync request tagged 0. Hosts and servers mark the request directly.
        if (Net.IsClient)
            GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(this, 0);
        else
            ProcessUserAskForExecution();
    }

    private void ProcessUserAskForExecution()
    {
        _userAskedForExecution = true;
    }

    public void Execute()
    {
        // Clients send an untagged sync request. Everyone else raises the force flag directly.
        if (Net.IsClient)
            GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(this);
        else
            ForceNextExecution();
    }

    private void ForceNextExecution()
    {
        IsMustForceNextExecution = true;
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.TitleSubTitle, new ProTipSegment_TitleSubTitle(
            _locFile.Get("Tip_Name", "Automated control block", true),
            _locFile.Get("Tip_Description", "Allows automation of controllable blocks", true)
            ));
        ProTipSegment_LinesOfText extraInfo = tip.Add(new ProTipSegment_LinesOfText(ProTipSegment.SegmentTipMaxWidth), Position.Bottom);

        if (!Data.IsEnabled)
            extraInfo.AddExtraLine(_locFile.Get("Tip_Disabled", "<!Disabled!>", true));

        extraInfo.AddExtraLine(_locFile.Get("Tip_Priority", "Priority: ", true) + Priority.ToString());

        if (IsSlaveCondition)
            extraInfo.AddExtraLine(_locFile.Get("Tip_SlaveCondition", "This is a slave condition ACB", true));
        else if (IsSlaveAction)
            extraInfo.AddExtraLine(_locFile.Get("Tip_SlaveAction", "This is a slave action ACB", true));

        if (IsConditionValid)
            extraInfo.AddExtraLine(_locFile.Get("Tip_Activate", "Activate ", true) + ConditionDescription);

        if (IsActionValid)
            extraInfo.AddExtraLine(ActionDescription);

        // Same status ladder as GetStatus, but an idle block adds no line.
        if (Data.IsEnabled)
        {
            if (IsActivatedThisFrame || DeferredExecutions.Count > 0 && DeferredExecutions.Peek() - Time.time <= 0f)
                extraInfo.AddExtraLine(_locFile.Get("Tip_Executing", "<*Executing*>", true));
            else if (DeferredExecutions.Count > 0)
                extraInfo.AddExtraLine(_locFile.Get("Tip_DelayedExecution", "<<Delayed execution in progress>>", true));
            else if (Time.time - LastActivationTime < (float)Data.MinActivationInterval)
                extraInfo.AddExtraLine(_locFile.Get("Tip_TooSoon", "<&Cannot execute so soon&>", true));
        }

        // The hint follows the same test as Secondary, so it names what pressing Q will do.
        if ((ACB_ConditionDesc.CONDITION_USER_ACTIVATED == this.TheConditionConfiguration.DataTypeId) &&
            (SeltaVel.Ftd.Avatar.Build.cBuild.GetSingleton() is null ||
            SeltaVel.Ftd.Avatar.Build.cBuild.GetSingleton().buildMode != enumBuildMode.active))
        {
            tip.SetSpecial(UniqueTipType.ToMultiPageTip, new ProTipSegment_TextAdjustableRight(ProTipSegment.SegmentTipMaxWidth, _locFile.Get("Tip_PressQToActivate", "Press <<Q>> to activate", true)));
        }
        else
        {
            tip.SetSpecial(UniqueTipType.ToMultiPageTip, new ProTipSegment_TextAdjustableRight(ProTipSegment.SegmentTipMaxWidth, _locFile.Get("SpecialDescription", "Press <<Q>> to configure settings", true)));
        }
    }

    public override BlockTechInfo GetTechInfo()
    {
        BlockTechInfo theTechInfo = base.GetTechInfo();

        theTechInfo.AddStatement(_locFile.Get("Info_Modes", "ACBs have 3 modes:\n" +
            "\t. normal ACB (condition and action configured)\n" +
            "\t. slave action (only the action is configured)\n" +
            "\t.slave configuration(only the configuration is configured", true));
        theTechInfo.AddStatement("");
        theTechInfo.AddStatement(_locFile.Get("Info_ConnectionRequired", "A 'slave' ACB must be 'connected' to at least one normal ACB", true));
        theTechInfo.AddStatement(_locFile.Get("Info_ConnectionRequirements", "In order to be connected a slave ACB must touch another ACB, and so on, until it reaches a normal ACB", true));
        theTechInfo.AddStatement(_locFile.Get("Info_ConnectionMultiple", "Note that a slave ACB can be connected to several normal ACBs", true));
        theTechInfo.AddStatement("");
        theTechInfo.AddStatement(_locFile.Get("Info_SlaveAction", "A slave action will be executed when the normal ACB it is connected to is executed", true));
        theTechInfo.AddStatement(_locFile.Get("Info_SlaveCondition", "A slave condition will 'add' its condition to the normal ACB it is connected to using an 'AND' logic gate, so both conditions will have to be met in order to execute the normal ACB", true));

        return theTechInfo;
    }

    protected override void RunControl(StimulusDirection stimDirection)
    {
        // Any input stimulus forces the condition for the next frame. This is how stimulus-only
        // blocks, which have no check function, come to pass.
        if (StimulusDirection.Input == stimDirection)
            IsMustForceConditionToTrue = true;
    }
}
