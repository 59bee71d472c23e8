/*
 * Holds the missile components for one gantry-style block, with one slot per component position
 * that the missile size allows, and one parameter bag behind each slot. When a bag's ModuleType
 * value changes, the action registered in the constructor rebuilds that slot's component through
 * R_Missiles. On a completed UI interaction or on loading, that action also notifies the
 * ChangeCallback owner. Loading from an extra-info package happens at most once, guarded by
 * WasLoaded. The prototype Save and Load overrides also set WasLoaded, so a later extra-info pass
 * is skipped.
 */
using System;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Ui.Tips;
using System.Linq;
using System.Text;
using UnityEngine;


/// <summary>
/// Implemented by blocks that own a ComponentContainer; ComponentChanged is raised after a slot's
/// module type changes through a completed UI interaction or through loading.
/// </summary>
public interface IMxChanged
{
    void ComponentChanged();
}
public class ComponentContainer : PrototypeSystem
{
    public MissileSize Size { get; }

    /// <summary>
    /// The slot count comes from the missile size and fixes the length of the components array at
    /// construction.
    /// </summary>
    public int Count => Size.ComponentsPerGantry;

    /// <summary>
    /// Indexed by slot; an entry stays null until a change action or the indexer stores a component
    /// there.
    /// </summary>
    protected MissileComponent[] components;

    /// <summary>
    /// Once true, Load(ExtraInfoArrayReadPackage) does nothing, so component data is read from
    /// extra info at most once.
    /// </summary>
    public bool WasLoaded;

    /// <summary>
    /// All four bags exist whatever the size, each with its own SubPack key and id (20 to 23); only
    /// the first Count bags get a change action in the constructor.
    /// </summary>
    [SubPack(1111)] public UIParameterBag ComponentParameters0 { get; } = new UIParameterBag(20U);
    [SubPack(2222)] public UIParameterBag ComponentParameters1 { get; } = new UIParameterBag(21U);
    [SubPack(3333)] public UIParameterBag ComponentParameters2 { get; } = new UIParameterBag(22U);
    [SubPack(4444)] public UIParameterBag ComponentParameters3 { get; } = new UIParameterBag(23U);

    public IMxChanged ChangeCallback { get; set; } = null;

    /// <summary>
    /// Indices 0, 1 and 2 map to their own bag; any other index, including a negative one or one
    /// above 3, yields the fourth bag.
    /// </summary>
    public UIParameterBag GetParameters(int index)
    {
        if (index == 0)
        {
            return ComponentParameters0;
        }
        else if (index == 1)
        {
            return ComponentParameters1;
        }
        else if (index == 2)
        {
            return ComponentParameters2;
        }
        else
        {
            return ComponentParameters3;
        }
    }

    public ComponentContainer(uint id, MissileSize size) : base(id)
    {
        Size = size;
        // Indexing at Count or above throws, which is why the change actions below are only
        // registered for slots that exist.
        components = new MissileComponent[Count];
        WasLoaded = false;

        // i is the new ModuleType value, cast to the component type enum. The component is rebuilt
        // on every change call, but the owner is notified only for uiInteractionComplete or
        // loading, so intermediate UI changes do not trigger a missile rebuild.
        ComponentParameters0.ModuleType.SetChangeAction((i, iold, type) =>
        {
            components[0] = R_Missiles.GetNewMissileComponent((enumMissileComponentType)i, Size, ComponentParameters0);

            if (type == ChangeFunctionCallType.uiInteractionComplete || type == ChangeFunctionCallType.loading)
            {
                ChangeCallback?.ComponentChanged();
            }
        });

        // Slots 1 to 3 get an action only when Count reaches them; for example, with Count 2, bags
        // 2 and 3 get none, and components[2] is never written.
        if (Count >= 2)
            ComponentParameters1.ModuleType.SetChangeAction((i, iold, type) =>
            {
                components[1] = R_Missiles.GetNewMissileComponent((enumMissileComponentType)i, Size, ComponentParameters1);

                if (type == ChangeFunctionCallType.uiInteractionComplete || type == ChangeFunctionCallType.loading)
                {
                    ChangeCallback?.ComponentChanged();
                }
            });

        if (Count >= 3)
            ComponentParameters2.ModuleType.SetChangeAction((i, iold, type) =>
            {
                components[2] = R_Missiles.GetNewMissileComponent((enumMissileComponentType)i, Size, ComponentParameters2);

                if (type == ChangeFunctionCallType.uiInteractionComplete || type == ChangeFunctionCallType.loading)
                {
                    ChangeCallback?.ComponentChanged();
                }
            });

        if (Count >= 4)
            ComponentParameters3.ModuleType.SetChangeAction((i, iold, type) =>
            {
                components[3] = R_Missiles.GetNewMissileComponent((enumMissileComponentType)i, Size, ComponentParameters3);

                if (type == ChangeFunctionCallType.uiInteractionComplete || type == ChangeFunctionCallType.loading)
                {
                    ChangeCallback?.ComponentChanged();
                }
            });
    }

    public MissileComponent this[int index]
    {
        get => components[index];
        set
        {
            components[index] = value;
        }
    }

    /// <summary>
    /// Lists the name of each filled slot under a cyan header; empty slots are skipped, so a
    /// container with no components shows only the header.
    /// </summary>
    public void AppendToolTip(ProTip tip, int width = 400)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("<color=cyan>Contains:</color>");

        for (int i = 0; i < Count; i++)
        {
            if (components[i] == null)
            {
                continue;
            }

            stringBuilder.Append("\n");
            stringBuilder.Append(components[i].Name);
        }

        tip.Add(Position.Body, new ProTipSegment_Text(width, stringBuilder.ToString()));
    }

    /// <summary>
    /// Assigns module type 1 to each empty slot's bag; filled slots are left as they are.
    /// </summary>
    public void FillMissingComponents()
    {
        for (int i = 0; i < Count; i++)
        {
            if (components[i] == null)
            {
                GetParameters(i).ModuleType.Us = 1;
            }
        }
    }

    public void Save(SuperSaverBytesWithId s)
    {
        // Empty slots are filled only when at least one slot is null.
        if (components.Any(t => t == null))
        {
            // Fill empty component slots before saving.
            FillMissingComponents();
        }
    }

    /// <summary>
    /// For each slot in order, reads one int as the module type and then that bag's values, so the
    /// package must hold exactly this sequence for Count slots.
    /// </summary>
    public void Load(ExtraInfoArrayReadPackage v)
    {
        if (!WasLoaded)
        {
            for (int i = 0; i < Count; i++)
            {
                int chosenComponentType = v.GetNextInt();
                GetParameters(i).ModuleType.Us = chosenComponentType;
                GetParameters(i).LoadValues(v);
            }

            WasLoaded = true;
        }
    }

    /// <summary>
    /// Marks the container as loaded after a prototype save, so a later extra-info Load is skipped.
    /// </summary>
    public override void Save(SuperSaverBytesWithId s, SaveCriteria saveCriteria)
    {
        base.Save(s, saveCriteria);
        WasLoaded = true;
    }

    public override bool Load(SuperSaverBytesWithId s, SaveCriteria loadCriteria, Version version = null)
    {
        // WasLoaded is set before base.Load runs.
        WasLoaded = true;
        return base.Load(s, loadCriteria, version);
    }
}
