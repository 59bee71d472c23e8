/*
 * Holds an ordered list of customiser blocks and flattens their modules into one sequence, where
 * each customiser contributes one to four slots depending on ModuleCapacity. GetPartList and
 * GetParametersListDeepCopied walk that same order. IndexToBlockAndNumber turns a flat index back
 * into a customiser and a slot, which the getters and ChangePart use.
 */
using SeltaVel.Core.Logger;
using System;
using System.Collections.Generic;
using System.Linq;

public class AmmoCustomisationModel
{
    public List<AdvAmmoCustomiser> Customisers { get; private set; }

    public AmmoCustomisationModel()
    {
        Customisers = new List<AdvAmmoCustomiser>();
    }

    public void AddCustomiser(AdvAmmoCustomiser newCustomiser)
    {
        // A duplicate is logged and ignored, leaving the list unchanged.
        if (Customisers.Contains(newCustomiser))
        {
            AdvLogger.LogError("This should never happen- customiser already recognised by the model", LogOptions.AllPreviousAndFreeze);
        }
        else
        {
            Customisers.Add(newCustomiser);
        }
    }

    public void ClearCustomisers()
    {
        Customisers.Clear();
    }

    public List<ShellModule> GetPartList()
    {
        List<ShellModule> output = new List<ShellModule>();

        Customisers.ForEach(t =>
        {
            output.Add(t.FirstModule);
            // The first module is always included even at capacity 0 or 1; a capacity above 4
            // still yields only four modules.
            if(t.ModuleCapacity >= 2)
            {
                output.Add(t.SecondModule);
            }
            if (t.ModuleCapacity >= 3)
            {
                output.Add(t.ThirdModule);
            }
            if (t.ModuleCapacity >= 4)
            {
                output.Add(t.FourthModule);
            }
        });

        return output;
    }

    public List<ShellModuleParams> GetParametersListDeepCopied()
    {
        List<ShellModuleParams> output = new List<ShellModuleParams>();

        Customisers.ForEach(t =>
        {
            // Each set of parameters is deep-copied, so a ShellModel built from this list holds
            // its own values.
            output.Add(t.FirstModuleParams.DeepCopy());
            if (t.ModuleCapacity >= 2)
            {
                output.Add(t.SecondModuleParams.DeepCopy());
            }
            if (t.ModuleCapacity >= 3)
            {
                output.Add(t.ThirdModuleParams.DeepCopy());
            }
            if (t.ModuleCapacity >= 4)
            {
                output.Add(t.FourthModuleParams.DeepCopy());
            }
        });

        return output;
    }

    public ShellModuleParamStub GetParamFromIndex(int index)
    {
        var blockIndexAndModule = IndexToBlockAndNumber(index);

        // Only slots 0–3 have a field; a higher slot returns null. Indexes that are never reached
        // come back as customiser 0, slot 0.
        switch (blockIndexAndModule.ModuleIndex)
        {
            case 0:
                return Customisers[blockIndexAndModule.BlockIndex].FirstModuleParams;
            case 1:
                return Customisers[blockIndexAndModule.BlockIndex].SecondModuleParams;
            case 2:
                return Customisers[blockIndexAndModule.BlockIndex].ThirdModuleParams;
            case 3:
                return Customisers[blockIndexAndModule.BlockIndex].FourthModuleParams;
        }
        return null;
    }

    public ShellModule GetPartFromIndex(int index)
    {       
        var blockIndexAndModule = IndexToBlockAndNumber(index);

        switch (blockIndexAndModule.ModuleIndex)
        {
            case 0:
                return Customisers[blockIndexAndModule.BlockIndex].FirstModule;
            case 1:
                return Customisers[blockIndexAndModule.BlockIndex].SecondModule;
            case 2:
                return Customisers[blockIndexAndModule.BlockIndex].ThirdModule;
            case 3:
                return Customisers[blockIndexAndModule.BlockIndex].FourthModule;
        }
        return null;
    }

    public void ChangePart(int index, ShellModule part)
    {
        var blockIndexAndModule = IndexToBlockAndNumber(index);

        switch (blockIndexAndModule.ModuleIndex)
        {
            case 0:
                // Only the type value of the chosen slot's parameters is set; a slot above 3
                // changes nothing.
                Customisers[blockIndexAndModule.BlockIndex].FirstModuleParams.Type.Us = part.Type;
                return;
            case 1:
                Customisers[blockIndexAndModule.BlockIndex].SecondModuleParams.Type.Us = part.Type;
                return;
            case 2:
                Customisers[blockIndexAndModule.BlockIndex].ThirdModuleParams.Type.Us = part.Type;
                return;
            case 3:
                Customisers[blockIndexAndModule.BlockIndex].FourthModuleParams.Type.Us = part.Type;
                return;
        }
    }

    public BlockIndexAndModuleNumber IndexToBlockAndNumber(int i)
    {
        // This default of customiser 0, slot 0 is returned for any index never matched, such as a
        // negative one or one past the end.
        BlockIndexAndModuleNumber result = new BlockIndexAndModuleNumber(0, 0);
        int sum = 0;
        for (int blockIndex = 0; blockIndex < Customisers.Count; blockIndex++)
        {
            var customiser = Customisers[blockIndex];
            // Counts slots up to the customiser's capacity, with at least one per customiser and
            // never more than 8. For example, capacities 2 and 3 give flat 0–1 as customiser 0 and
            // flat 2–4 as customiser 1, so index 4 becomes customiser 1, slot 2.
            for (int moduleIndex = 0; moduleIndex < 8; moduleIndex++)
            {
                if (sum == i)
                {
                    result.BlockIndex = blockIndex;
                    result.ModuleIndex = moduleIndex;
                    return result;
                }
                if(moduleIndex >= customiser.ModuleCapacity - 1)
                {
                    sum++;
                    break;
                }
                sum++;
            }
        }
        return result;
    }
}

/// <summary>
/// A customiser's position in Customisers paired with a slot within it; callers act on slots 0–3.
/// </summary>
public struct BlockIndexAndModuleNumber
{
    public int BlockIndex;
    public int ModuleIndex;

    public BlockIndexAndModuleNumber(int block, int module)
    {
        BlockIndex = block;
        ModuleIndex = module;
    }
}
