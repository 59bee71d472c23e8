using SeltaVel.Blocks.Ai.WeaponControl;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using SeltaVel.Profiling;

using System.Collections.Generic;

/// <summary>
/// Module that handles all ACB and wheel functionality
/// </summary>
[ConstructModule(typeof(IAcbProcessing), typeof(IAcbProcessingRestricted))]
public class ACBsProcessing : MainConstructModule, IAcbProcessing
{
    private bool m_IsMustReComputeAllAttachedACBs = false;
    
    public ACBsProcessing(MainConstruct C)
        : base(C)
    {
    }

    public override void LinkUpExternallyPriorToBlocksInitialising()
    {
        _construct.Scheduler.RegisterForFixedUpdateThree(RunFixedUpdate);
    }

    protected override void CleanUp(CleanUpPhase phase)
    {
        if (phase == CleanUpPhase.PreAssembly)
        {
            _construct.Scheduler.UnregisterForFixedUpdateThree(RunFixedUpdate);
        }
        else if (phase == CleanUpPhase.PostAssembly)
        {
            _blocksToAddTemp.Clear();
            _blocksToRemoveTemp.Clear();
        }
    }
    
    private List<Block> _blocksToAddTemp = new List<Block>();
    private List<Block> _blocksToRemoveTemp = new List<Block>();

    /// <summary>
    /// Queue a block to be added to the ACB module on the next fixed update
    /// </summary>
    /// <param name="theBlockToAdd">Block to add to ACB</param>
    public void AddBlock(Block theBlockToAdd, bool isCheckAcb = true)
    {
        // Only queued here; the work happens on the next fixed update, and the flag is not used.
        // A removal queued earlier is dropped, so a block removed and added back stays in the lists.
        _blocksToRemoveTemp.Remove(theBlockToAdd);
        _blocksToAddTemp.Add(theBlockToAdd);
    }

    /// <summary>
    /// Queue a block to be removed on the next fixed update
    /// </summary>
    public void RemoveBlock(Block TheBlockToRemove, bool IsCheckACB = true)
    {
        _blocksToRemoveTemp.Add(TheBlockToRemove);
    }

    private void AddBlockInternal(Block theBlockToAdd, bool isCheckAcb = true)
    {
        // A control block changing affects the chains, so a full recompute is flagged.
        if (isCheckAcb && theBlockToAdd is ControlBlock) // Need to recompute all in chain
        {
            _construct.AcbProcessing.ForceReComputeAllAttachedACBs();
        }
        // The null check comes after the type test, which already treats a null block as not a
        // control block.
        if (null == theBlockToAdd || _construct.iBlockTypeStorage == null || _construct.iBlockTypeStorage.AcbStore == null)
        {
            AdvLogger.LogError("ACBsProcessingEvents.AddBlock() failed");
            return;
        }

        List<ControlBlock> controls = _construct.iBlockTypeStorage.AcbStore.Blocks;
        for (int i = 0; i < controls.Count; i++)
            controls[i].AddBlockToActivateList(theBlockToAdd);
    }

    private void RemoveBlockInternal(Block TheBlockToRemove, bool IsCheckACB = true)
    {
        // GetType is called before the null check, so a null block throws here.
        if (IsCheckACB && typeof(ControlBlock).IsAssignableFrom(TheBlockToRemove.GetType())) // Need to recompute all in chain
        {
            _construct.AcbProcessing.ForceReComputeAllAttachedACBs();
        }
        if (null == TheBlockToRemove || _construct.iBlockTypeStorage == null || _construct.iBlockTypeStorage.AcbStore == null)
        {
            AdvLogger.LogError("ACBsProcessingEvents.RemoveBlock() failed");
            return;
        }

        List<ControlBlock> controls = _construct.iBlockTypeStorage.AcbStore.Blocks;
        for (int i = 0; i < controls.Count; i++)
            controls[i].RemoveBlockFromActivateList(TheBlockToRemove);
    }

    public void BlockRenamed(Block TheBlockToRename)
    {
        // It's more complex than relabelling in the activate-list
        // since we can't remember whether it was already activated.
        // So remove it and add it back in.
        RemoveBlockInternal(TheBlockToRename);
        AddBlockInternal(TheBlockToRename);

        ControlBlock theAcb = TheBlockToRename as ControlBlock;
        if (null != theAcb) // Need to recompute all in chain
        {
            // A renamed ACB is removed from and re-added to every controller so its links match
            // the new name.
            foreach (AcbController controller in theAcb.MainConstruct.iBlockTypeStorage.AcbControllerStore.Blocks)
            {
                // Lose a renamed ACB
                controller.RemoveACB(theAcb);
                // And pick it up again in case of a new link
                controller.AddACB(theAcb);
            }
        }
    }

    /// <summary>
    /// Forces recompute for all ACBs on next fixed update
    /// </summary>
    public void ForceReComputeAllAttachedACBs()
    {
        m_IsMustReComputeAllAttachedACBs = true;
    }

    private void RunFixedUpdate(ITimeStep dt)
    {
        if (P.Active) AbstractModule<AcbProfiler>.Instance.AcbProcessing.Start();
        List<ControlBlock> controls = _construct.iBlockTypeStorage.AcbStore.Blocks;
        // Adds are handled before removes, so a block added and then removed ends up removed; one
        // removed and then added had its removal dropped when the add was queued.
        foreach (var block in _blocksToAddTemp)
        {
            AddBlockInternal(block);
        }
        _blocksToAddTemp.Clear();
        
        foreach (var block in _blocksToRemoveTemp)
        {
            RemoveBlockInternal(block);
        }
        _blocksToRemoveTemp.Clear();
        
        // Resets every control before any of them is evaluated this step.
        for (int i = 0; i < controls.Count; i++)
            controls[i].PreResetNewFrame();

        if (m_IsMustReComputeAllAttachedACBs)
        {
            // Recomputed after the queued changes are applied, so the chains match the current
            // blocks.
            ControlBlock.ReComputeAllAttachedACBs(_construct);
            m_IsMustReComputeAllAttachedACBs = false;
        }
        // Main loop
        // 1. Evaluate all Condition And ActivateBool values.
        for (int i = 0; i < controls.Count; i++)
        {
            ControlBlock control = controls[i];
            if (!control.IsAlive) continue;

            if (control.IsActionValid)
            {
                if (control.IsMustForceNextExecution)
                {
                    control.ForceActivate(false);
                }
                else
                {
                    control.TryActivate();
                }
            }
            else
            {
                control.IsMustForceConditionToTrue = false;    // Can't Force anything. That is to say, execute this controlblock because that controlblock is not processed (because it is not value)
            }
        }

        // 3. Run ACBs if Condition is true (based on conditions from above), force ACBs which weren't run last frame, and the delayed subframe executions
        for (int i = 0; i < controls.Count; i++)
        {
            ControlBlock control = controls[i];
            if (!control.IsAlive) continue;
            if (!control.IsActionValid) continue;

            bool triggeredByDelayedExecution = false;
            // Every delayed run that is due is taken, but together they trigger only one forced
            // activation.
            while (control.DeferredExecutions.Count > 0 && control.DeferredExecutions.Peek() <= GameTimer.Instance.TimeCache)
            {
                control.DeferredExecutions.Dequeue();
                triggeredByDelayedExecution = true;
            }
            if (triggeredByDelayedExecution)
                control.ForceActivate(true);

            control.ReallyExecuteIfNecessary();
        }

        for (int i = 0; i < controls.Count; i++)
            controls[i].PostReset();
        // Finish gets -1 rather than the start value, unlike the other profiler calls.
        if (P.Active) AbstractModule<AcbProfiler>.Instance.AcbProcessing.Finish(-1);
    }
}
