/*
 * Keeps a shell model in step with the ammo customisers linked to this block's node, and hands out
 * shells built from that model. AfterSendingOutFeelers builds ShellModelPartsAndmesh when the
 * first customiser appears, and rebuilds it when the flattened part list changes. CheckStatus
 * reports errors from that same state. The block joins the node set and two construct stores when
 * it becomes available to a construct. When it is lost, it leaves them and releases its model.
 * Each shell is built for one diameter from a deep copy of the node's parameters, and
 * GetShellIfAmmoIsAvailable takes ammo from construct storage before returning it.
 */
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types.GameStates;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AdvAmmoController : Block, IGoverningBlock<AdvAmmoNode>
{
    /// <summary>
    /// Static, so every controller shares one localisation file, loaded once by the static
    /// constructor.
    /// </summary>
    public static ILocFile _locFile;

    static AdvAmmoController()
    {
        _locFile = Loc.GetFile("APS_AmmoController");
    }

    /// <summary>
    /// Stays null until at least one customiser is linked; HasModel and every shell method test it
    /// first.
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
        // Created here and cleaned up in PrepForDelete, which calls CleanUp on it without a null
        // check, so BlockStart has to run first.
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
            // The old model is told it is no longer being made before it is replaced. The new
            // model is keyed by this block's id.
            if (ShellModelPartsAndmesh.HasChanged(Node.CustomShellModel.GetPartList()))
            {
                ShellModelPartsAndmesh.NoLongerBeingMade();
                ShellModelPartsAndmesh = new ShellModelPartsAndMesh(Node.CustomShellModel.GetPartList(), IdSet.Id.Us);
            }
        }
        else if (Node.CustomShellModel.Customisers.Count > 0)
        {
            // With no model yet, one is built only once there is at least one customiser; with
            // none, the field stays null and CheckStatus reports it.
            ShellModelPartsAndmesh = new ShellModelPartsAndMesh(Node.CustomShellModel.GetPartList(), IdSet.Id.Us);
        }
    }

    public override void CheckStatus(IStatusUpdate updater)
    {
        base.CheckStatus(updater);
        if (Node == null) return;

        // "No customizers" takes precedence over "no shell"; a null model and an empty nose-first
        // part list both count as no shell.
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
            // These three registrations are undone one for one in the lost-to-construct branch
            // below.
            this.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<AdvAmmoNodeSet>().AddSender(this);
            GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.AmmoControllerStore.Add(this);
            this.MainConstruct.iBlockTypeStorage.AllAmmoControllersStore.Add(this);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {

            GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.AmmoControllerStore.Remove(this);
            this.MainConstruct.iBlockTypeStorage.AllAmmoControllersStore.Remove(this);
            this.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<AdvAmmoNodeSet>().RemoveSender(this);

            // Nulling the field makes HasModel false, so AfterSendingOutFeelers builds a fresh
            // model if the block is added back with customisers.
            if (HasModel)
            {
                ShellModelPartsAndmesh.NoLongerBeingMade();              
                ShellModelPartsAndmesh = null;
            }
        }
    }

    public override void SetParameters1(Vector4 parameters)
    {
        // The block id travels in the x component; the float-to-int cast truncates toward zero.
        IdSet.Id.Us = (int)parameters.x;
    }

    public override void FinalOptionalInitialisationStage()
    {
        base.FinalOptionalInitialisationStage();
        // Falls back to a fresh index from the main construct, so the model key and the tooltip
        // name still get an id.
        if (IdSet.Id.IsUnset)
        {
            AdvLogger.LogError("Normally, with the newly enforced Block initialization order, this will always be set so we should never be here!", LogOptions.AllPreviousAndFreeze);
            IdSet.Id.Us = ((MainConstruct)this.MainConstruct).GetNewBlockIndex();
        }
    }

    public ShellModel GetShellAtDiameter(float diameter, float damageMultiplier = 1.0f)
    {
        // Returns null without a valid model. Each call builds a new ShellModel over a fresh deep
        // copy of the parameters, so changes to one shell do not reach the node's settings.
        if (HasModel && ShellModelPartsAndmesh.ShellValid)
        {
            return new ShellModel(ShellModelPartsAndmesh, Node.CustomShellModel.GetParametersListDeepCopied(), diameter, damageMultiplier);
        }

        return null;
    }

    public ShellModel GetShellIfAmmoIsAvailable(float diameter)
    {
        if (!HasModel || !ShellModelPartsAndmesh.ShellValid)
        {
            return null;
        }
        else
        {
            // The result cannot be null here, because the same model checks just passed; damage
            // multiplier defaults to 1.
            var result = GetShellAtDiameter(diameter);
            var cost = result.AmmoCost.GetAmmoCost();
            // The shell is returned only when storage answers Yes to the ammo cost; any other
            // availability discards it and returns null.
            if (this.MainConstruct.StorageRestricted.Ammo.TakeIfPossible(cost) == SeltaVel.Ftd.Constructs.Modules.Main.Storage.StoresAvailability.Yes) return result;
        }
        return null;
    }

    public void IncrementShellsInPlay()
    {
        // Needs a model; with ShellModelPartsAndmesh null, this dereference throws.
        ShellModelPartsAndmesh.ShellCreated();
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(_locFile.Format("BlockTitle", "APS ammo controller <color=white>{0}</color>", IdSet.ParseName(true)), _locFile.Get("BlockTitle_Tip", "Configure ammunition for Advanced Projectile Systems (APS).", true)));
        Node?.AppendTip(tip);
        
        tip.SetSpecial(UniqueTipType.BelowEverything, new ProTipSegment_TextAdjustableRight(500, _locFile.Get("Adjust_Tip", "Press <<Q>> to adjust the shell module selection", true)));
    }

    public override void Secondary(Transform T)
    {
        AdvAmmoCustomisationGui.Instance.ActivateGui(this, GuiActivateType.HidePreviousGuis);
    }

    public SeltaVel.Core.Geometry.IBoundingBox GetBoundingBox()
    {
        // The box grows along local z with the customiser count. For example, 3 customisers give z
        // from -0.5 to 3.5, a box 4 units long, against 1 unit on x and y.
        return new SeltaVel.Core.Geometry.BoundingBox(GameWorldPosition, GameWorldRotation,
            -0.5f, -0.5f, -0.5f,
            0.5f, 0.5f, Node.CustomShellModel.Customisers.Count + 0.5f);
    }
}
