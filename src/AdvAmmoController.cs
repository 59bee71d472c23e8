/*
 * Turns the ammo customisers connected to this controller into a shell model, and hands out shells
 * built from that model. The controller owns an AdvAmmoNode in the construct's AdvAmmoNodeSet. The
 * node clears its customiser list before the feeler pass and reads it back afterwards. It then
 * calls the controller's AfterSendingOutFeelers, which creates, replaces or keeps
 * ShellModelPartsAndmesh, and tells every cannon using APS shells to reload its controllers. Guns
 * get shells through GetShellAtDiameter or GetShellIfAmmoIsAvailable, and the second also pays the
 * ammo cost from construct storage. CheckStatus and the tooltip report the same states: no
 * customisers, no shell parts, or an invalid shell.
 */
using System;
using System.Linq;
using SeltaVel.Blocks;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Modding;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.DamageLogging;
using UnityEngine.UI;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Ui.Displayer;

public class AdvAmmoController : Block, IGoverningBlock<AdvAmmoNode>
{
    /// <summary>
    /// Loaded once by the static constructor and shared by every controller for tooltip text and
    /// status errors.
    /// </summary>
    public static ILocFile _locFile;

    static AdvAmmoController()
    {
        _locFile = Loc.GetFile("APS_AmmoController");
    }

    /// <summary>
    /// Null until at least one customiser is connected, and HasModel tests exactly this. Changing
    /// the part list replaces the model rather than editing it, and NoLongerBeingMade is always
    /// called on the outgoing instance first.
    /// </summary>
    public ShellModelPartsAndMesh ShellModelPartsAndmesh;

    public AdvAmmoNode Node { get; set; }

    public INode NodeInterface { get { return Node; } }

    public bool HasModel { get { return ShellModelPartsAndmesh != null; } }

    public AmmoControllerInstruction Instruction { get; set; }

    public AdvAmmoControllerData DataUI { get; set; } = new AdvAmmoControllerData(0u);

    public override void BlockStart()
    {
        base.BlockStart();
        // Created here and released in PrepForDelete, where it is also set to null, so any use
        // after deletion sees null.
        Instruction = new AmmoControllerInstruction(this);
    }

    public override void PrepForDelete()
    {
        base.PrepForDelete();
        Instruction.CleanUp();
        Instruction = null;
    }

    public void AfterSendingOutFeelers()
    {
        if (HasModel)
        {
            // Three cases: a model exists and its part list changed, so it is replaced; a model
            // exists and is unchanged, so it is kept; there is no model but at least one
            // customiser, so one is created. With no model and zero customisers the field stays
            // null.
            if (ShellModelPartsAndmesh.HasChanged(Node.CustomShellModel.GetPartList()))
            {
                ShellModelPartsAndmesh.NoLongerBeingMade();
                // The model is tagged with this block's id (IdSet.Id.Us), which SetParameters1 or
                // FinalOptionalInitialisationStage assigns.
                ShellModelPartsAndmesh = new ShellModelPartsAndMesh(Node.CustomShellModel.GetPartList(), IdSet.Id.Us);
            }
        }
        else if (Node.CustomShellModel.Customisers.Count > 0)
        {
            ShellModelPartsAndmesh = new ShellModelPartsAndMesh(Node.CustomShellModel.GetPartList(), IdSet.Id.Us);
        }
    }

    public override void CheckStatus(IStatusUpdate updater)
    {
        base.CheckStatus(updater);
        // Without a node only the base checks run.
        if (Node == null) return;

        // The customiser check comes first, so "No shell defined" is only flagged when customisers
        // exist but the model is null, has a null part list or has zero parts.
        if (Node.CustomShellModel.Customisers.Count == 0)
        {
            updater.FlagError(this, _locFile.Get("Error_NoAmmoCustomizers", "No ammo customizers", true));
        }
        else if (ShellModelPartsAndmesh?.ShellPartsNoseFirst == null || !(ShellModelPartsAndmesh.ShellPartsNoseFirst.Count > 0))
        {
            updater.FlagError(this, _locFile.Get("Error_NoShellDefined", "No shell defined", true));
        }
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct)
        {
            // Registers in three places: the node set as a sender, the local construct's
            // controller store and the main construct's all-controllers store. The lost branch
            // removes from the same three.
            this.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<AdvAmmoNodeSet>().AddSender(this);
            GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.AmmoControllerStore.Add(this);
            this.MainConstruct.iBlockTypeStorage.AllAmmoControllersStore.Add(this);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {

            GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.AmmoControllerStore.Remove(this);
            this.MainConstruct.iBlockTypeStorage.AllAmmoControllersStore.Remove(this);
            this.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<AdvAmmoNodeSet>().RemoveSender(this);

            if (HasModel)
            {
                // Releases the model when the block leaves the construct, so HasModel is false
                // afterwards until feelers rebuild it.
                ShellModelPartsAndmesh.NoLongerBeingMade();              
                ShellModelPartsAndmesh = null;
            }
        }
    }

    public override void SetParameters1(Vector4 parameters)
    {
        // The float is truncated to int, e.g. 12.7 becomes 12; this id names the block in the
        // tooltip and tags the shell model.
        IdSet.Id.Us = (int)parameters.x;
    }

    public override void FinalOptionalInitialisationStage()
    {
        base.FinalOptionalInitialisationStage();
        if (IdSet.Id.IsUnset)
        {
            AdvLogger.LogError("Normally, with the newly enforced Block initialization order, this will always be set so we should never be here!", LogOptions.AllPreviousAndFreeze);
            // Fallback only: the error is logged with the freeze option, then a fresh index from
            // the main construct is taken so the id is never left unset.
            IdSet.Id.Us = ((MainConstruct)this.MainConstruct).GetNewBlockIndex();
        }
    }

    public ShellModel GetShellAtDiameter(float diameter, float damageMultiplier = 1.0f)
    {
        // Returns null when there is no model or the model is not valid; otherwise each call
        // builds a new ShellModel from the model, the node's parameter list, the diameter and the
        // damage multiplier.
        if (HasModel && ShellModelPartsAndmesh.ShellValid)
        {
            return new ShellModel(ShellModelPartsAndmesh, Node.CustomShellModel.GetParametersListDeepCopied(), diameter, damageMultiplier);
        }

        return null;
    }

    public ShellModel GetShellIfAmmoIsAvailable(float diameter)
    {
        // This repeats GetShellAtDiameter's test, so result on the next lines is never null and
        // result.AmmoCost can be read.
        if (!HasModel || !ShellModelPartsAndmesh.ShellValid)
        {
            return null;
        }
        else
        {
            var result = GetShellAtDiameter(diameter);
            var cost = result.AmmoCost.GetAmmoCost();
            // The shell is returned only when storage answers Yes; any other availability gives
            // null.
            if (this.MainConstruct.StorageRestricted.Ammo.TakeIfPossible(cost) == SeltaVel.Ftd.Constructs.Modules.Main.Storage.StoresAvailability.Yes) return result;
        }
        return null;
    }

    public void IncrementShellsInPlay()
    {
        // Precondition: HasModel must be true, otherwise this dereferences null.
        ShellModelPartsAndmesh.ShellCreated();
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(_locFile.Format("BlockTitle", "APS ammo controller <color=white>{0}</color>", IdSet.ParseName(true)), _locFile.Get("BlockTitle_Tip", "Configure ammunition for Advanced Projectile Systems (APS).", true)));
        // With no node the customiser and module lines are left out of the tip.
        Node?.AppendTip(tip);
        
        tip.SetSpecial(UniqueTipType.BelowEverything, new ProTipSegment_TextAdjustableRight(500, _locFile.Get("Adjust_Tip", "Press <<Q>> to adjust the shell module selection", true)));
    }

    public override void Secondary(Transform T)
    {
        // Opens the customisation GUI for this controller and hides previously open GUIs.
        AdvAmmoCustomisationGui.Instance.ActivateGui(this, GuiActivateType.HidePreviousGuis);
    }

    public SeltaVel.Core.Geometry.BoundingBox GetBoundingBox()
    {
        // The box grows along local z by one unit per customiser: with 3 customisers z runs from
        // -0.5 to 3.5. Node must not be null here.
        return new SeltaVel.Core.Geometry.BoundingBox(GameWorldPosition, GameWorldRotation,
            -0.5f, -0.5f, -0.5f,
            0.5f, 0.5f, Node.CustomShellModel.Customisers.Count + 0.5f);
    }
}


public class AdvAmmoConnectedTypeInfo : ConnectedTypeInfo
{
    
}


// Per tile nodes are there to keep track of inter-tile connections. If more than one components are found in the same tile,
// one becomes the governing component, and the other connect to it for the inter - tile connections.
public class AdvAmmoNode : GovernedNode<AdvAmmoController>
{
    public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("APS_AmmoNode");

    public AmmoCustomisationModel CustomShellModel = new AmmoCustomisationModel();

    public AdvAmmoNode(AllConstruct C, AdvAmmoController B) : base(C, 20, B)
    {
    }
    protected override void OnNodeDestroy()
    {
    }

    // actual logic happens here
    public override void PriorToSendingOutFeelers()
    {
        // empty out the modules so they can be rebuilt
        CustomShellModel.ClearCustomisers();
    }

    public override void AfterSendingOutFeelers()
    {
        // The controller's model is rebuilt before the guns are told to reload, so they read the
        // updated model.
        GoverningBlock.AfterSendingOutFeelers();

        // find all the guns and let them know they should reload
        foreach (WorldWarCannonCustomShells b in C.Main.iBlockTypeStorage.SimpleWeaponsWithApsShellsStore.Blocks)
            b.LoadAmmoControllers();
    }

    // tip construction
    public void AppendTip(ProTip tip)
    {
        // Every line uses the same order value, so lines appear in the order they are added.
        int ord = 500;

        if (CustomShellModel.Customisers.Count == 0)
        {
            tip.Add(Position.BeforeAppStart, ord, _locFile.Get("Tip_NoCustomisers", "No ammo customizers are connected to this controller"));
        }
        else
        {
            // sum of modules available
            int modules = CustomShellModel.Customisers.Sum((AdvAmmoCustomiser I) => I.ModuleCapacity);

            // The first number sums ModuleCapacity over all customisers, e.g. capacities 3 and 4
            // give 7, shown against the fixed cap.
            tip.Add(Position.BeforeAppStart, ord, _locFile.Format("Tip_ModuleCount", "Modules available/max <<{0}>>/<<{1}>>", modules, AdvCannonConstants.ShellModuleCountCap));

            // Null when no customiser has produced a model yet, which the following test handles.
            var modelData = GoverningBlock.ShellModelPartsAndmesh;

            // if there's modules available
            if (modelData != null && modelData.ShellPartsNoseFirst != null && modelData.ShellPartsNoseFirst.Count > 0)
            {
                tip.Add(Position.BeforeAppStart, ord, _locFile.Format("Tip_CasingCount", "Casing modules <<{0}>>", modelData.ShellCasingPartsCount));
                tip.Add(Position.BeforeAppStart, ord, _locFile.Get("Tip_ModuleSelection", "<<Modules:>>"));

                // list them
                foreach (ShellModule c in modelData.ShellPartsNoseFirst)
                {
                    tip.Add(Position.BeforeAppStart, ord, "- " + c.Name);
                }

                // The invalid-shell warning follows the module list, so the modules stay visible
                // even when the shell cannot be used.
                if (!modelData.ShellValid)
                    tip.Add(Position.BeforeAppStart, ord, _locFile.Get("Tip_ShellInvalid", "<!Shell currently invalid!>"));
            }
            else
            {
                tip.Add(Position.BeforeAppStart, ord, _locFile.Get("Tip_NoModules", "<!No shell modules selected!>"));
            }
        }
    }
}

// connects that node to others in the same tile
public class AdvAmmoNodeSet : GovernedSetManager<AdvAmmoNode, AdvAmmoFeeler, AdvAmmoConnectedTypeInfo, AdvAmmoController>
{
    //crucial: you have to hook up a refreshing function to a change listener. Otherwise the tips that are make in the node class,
    //that don't come from the governing block class, will not update
    public AdvAmmoNodeSet(MainConstruct C) : base(C)
    {
        HookUpRefreshFunctionToAChangeListener(new Guid("b5370d3a-03cc-42c8-99a8-894ca06d118b"), 0.1f);
    }

    //never forget except 2 functions. This just returns the Node you made.
    public override AdvAmmoNode MakeNode(AllConstruct C, AdvAmmoController B)
    {
        return new AdvAmmoNode(C, B);
    }

    // the feelers are how the node sends and shares information
    public override AdvAmmoFeeler MakeFeeler(AdvAmmoNode node)
    {
        return new AdvAmmoFeeler(node);
    }
}

// when connected to a guns these components actually pass info along to those
public abstract class AdvAmmoComponent: BlockComponent<AdvAmmoNode, AdvAmmoFeeler, AdvAmmoConnectedTypeInfo>
{
    public override void Secondary(Transform T)
    {
        // Interaction on an unlinked component does nothing; a linked one opens the governing
        // controller's GUI.
        if (LinkedUp)
            base.Node.GoverningBlock.Secondary(T);
    }
}
