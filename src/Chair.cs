/*
 * Implements a seat block that the local player can enter, leave, make the construct's main chair,
 * or warp from to the construct's other chairs. BlockStart creates a carried empty object as the
 * seat anchor. Whoever sits is parented under the anchor's transform, so occupancy is just whether
 * that transform has children. StateChanged keeps the chair in a global chair list and in the
 * construct's ChairStore, and SetMainChair keeps the main chair at index 0 of that store.
 * WarpToChair cycles through the same store, and GlobalPositionOfExitPoint picks a free
 * neighbouring cell for leaving the seat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Controls;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class Chair : Block, IChair
{
    /// <summary>
    /// Localised strings for tooltips and tech info are looked up in this file, which the static
    /// constructor loads once when the type is first used.
    /// </summary>
    public static ILocFile _locFile;

    static Chair()
    {
        _locFile = Loc.GetFile("Control_Chair");
    }

    /// <summary>
    /// Holds the persisted IsMainChair flag; BlockStart wires its change callback to SetMainChair.
    /// </summary>
    public ChairData Data { get; set; } = new ChairData(0);
    /// <summary>
    /// Filled from the item's Height code variable in BlockStart, and stays 0 before that.
    /// </summary>
    private float height = 0;

    private ICarriedObjectReference chairObject;

    /// <summary>
    /// Vertical seat offset derived from height: a Height of 1.2 gives (0, 0.5, 0), and the default
    /// 0 gives (0, -0.7, 0).
    /// </summary>
    public Vector3 Offset
    {
        get { return new Vector3(0, height - 0.7f, 0); }
    }

    public override void BlockStart()
    {
        base.BlockStart();
        // The anchor is placed at local zero with identity rotation, so it sits exactly on the
        // block's origin and orientation.
        this.chairObject = this.CarryEmptyWithUs(default(LevelOfDetail), "Chair");
        this.chairObject.NeedsToStayDispiteColors = true;
        this.chairObject.SetLocalPosition(Vector3.zero);
        this.chairObject.SetLocalRotation(Quaternion.identity);
        this.chairObject.AllowShrinking = false;

        // From here on, every change of IsMainChair, including another chair clearing it, runs
        // SetMainChair.
        this.Data.IsMainChair.SetChangeAction(this.SetMainChair, false, false);
        this.height = this.item.Code.Variables.GetFloat("Height");
    }


    public Transform ChairTransform
    {
        get { return this.chairObject.ObjectItself.transform; }
    }

    /// <summary>
    /// Interact action. An empty chair is entered. If the local player already sits in this chair
    /// and it is not yet the main chair, it becomes the main chair with a beep. Anything else does
    /// nothing, including a null transform or a chair taken by someone else.
    /// </summary>
    public override void Secondary(Transform T)
    {
        if (T != null)
        {
            if (!this.HasInhabitant())
            {
                this.Sit();
                return;
            }

            if (!this.Data.IsMainChair && this.IsInChair())
            {
                GUISoundManager.GetSingleton().PlayBeep();
                this.Data.IsMainChair.Us = true;
                return;
            }
        }
    }

    /// <summary>
    /// True only when the local client's movement is in a chair and that chair is this very
    /// instance, so sitting in another chair of the same construct returns false.
    /// </summary>
    public bool IsInChair()
    {
        I_All_cInterface allinterface = ClientInterface.GetInterface();
        I_world_cMovement moevement = allinterface.Get_I_world_cMovement();
        return moevement.IsInChair() && moevement.TheChair() == this;
    }

    /// <summary>
    /// Hands the local player to the movement system first, then tells the construct's physics that
    /// its colliders changed now that the seat is taken.
    /// </summary>
    public void Sit()
    {
        I_All_cInterface allinterface = ClientInterface.GetInterface();
        I_world_cMovement moevement = allinterface.Get_I_world_cMovement();
        moevement.EnterChair(this);
        this.MainConstruct.PlatformPhysicsRestricted.CollidersChanged();
    }

    public void Exit()
    {
        I_All_cInterface allinterface = ClientInterface.GetInterface();
        I_world_cMovement moevement = allinterface.Get_I_world_cMovement();
        moevement.ExitChair(this);
    }

    /// <summary>
    /// Builds the tooltip in order: name and description, height, the main-chair hint and status,
    /// then an interaction line. That line depends on whether the seat is empty, taken by the local
    /// player, or taken by someone else.
    /// </summary>
    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);


        tip.SetSpecial_Name(Chair._locFile.Get("SpecialName", "Chair"), Chair._locFile.Get("SpecialDescription", "Press <<Q>> to sit, and <<SPACE>> to jump out of the the chair"));
        tip.Add(Position.EndOfSectionOrder100Plus400, Chair._locFile.Format("Return_Height", "Your height is elevated by {0}m when sitting in this chair", this.height));
        tip.Add(Position.EndOfSectionOrder100Plus400, Chair._locFile.Format("Return_MainChair", "When in a chair, you can look at it and press <<Q>> to set it as the main chair"));
        if (this.Data.IsMainChair) { tip.Add(Position.EndOfSectionOrder100Plus400, Chair._locFile.Format("Return_DefaultChair", "It is the default chair")); }
        if (!this.HasInhabitant())
        {
            tip.SetSpecial_Interaction(Chair._locFile.Get("Return_PressQToSit", "Press <<Q>> to sit in"));
        }
        else
        {
            this.chairObject.ObjectItself.transform.GetChild(0);
            if (this.IsInChair())
            {
                tip.Add(Position.EndOfSectionOrder100Plus400, Chair._locFile.Format("Return_PressSpace", "Press <<SPACE>> to jump out of the chair"));
                if (!this.Data.IsMainChair) { tip.Add(Position.EndOfSectionOrder100Plus400, Chair._locFile.Format("Return_DefaultChair2", "Press <<Q>> to set that chair as the default chair when spawning")); }
            }
            else
            {
                tip.Add(Position.EndOfSectionOrder100Plus400, Chair._locFile.Format("Return_ThisChair", "This chair is already in use by someone else"));
            }
        }
    }

    /// <summary>
    /// Detaches whatever is parented under the seat anchor, which makes HasInhabitant report the
    /// chair as empty. The collider refresh is skipped when the construct is missing or destroyed,
    /// because this also runs while the block is being lost.
    /// </summary>
    public void ReleaseInhabitant()
    {
        if (this.chairObject != null)
        {
            if (this.chairObject.ObjectItself.transform.childCount > 0)
            {
                this.chairObject.ObjectItself.transform.DetachChildren();
            }

            if (this.MainConstruct != null && !this.MainConstruct.Destroyed)
            {
                this.MainConstruct.PlatformPhysicsRestricted.CollidersChanged();
            }
        }
    }

    /// <summary>
    /// Occupancy is read from the anchor's child count; before BlockStart creates the anchor, the
    /// chair counts as empty.
    /// </summary>
    public bool HasInhabitant()
    {
        if (this.chairObject != null)
        {
            return this.chairObject.ObjectItself.transform.childCount > 0;
        }

        return false;
    }

    /// <summary>
    /// Change callback for IsMainChair. When the flag turns true and the block is alive, it clears
    /// the flag on every other chair in ChairStore; their callbacks then see false and do nothing.
    /// It then moves this chair to the front, so a store of [A, B, C] with C promoted becomes [C,
    /// A, B]. When the flag turns false, the store is left unchanged.
    /// </summary>
    public void SetMainChair(bool newStatus, bool oldStatus, ChangeFunctionCallType type)
    {
        if (newStatus && this.IsAlive)
        {
            foreach (Chair chair in this.MainConstruct.iBlockTypeStorage.ChairStore.Blocks)
            {
                if (this != chair)
                    chair.Data.IsMainChair.Us = false;
            }

            // Removing before inserting keeps a single entry for this chair rather than a
            // duplicate.
            this.MainConstruct.iBlockTypeStorage.ChairStore.Remove(this);
            this.MainConstruct.iBlockTypeStorage.ChairStore.Blocks.Insert(0, this);
        }
    }

    public override void SetExtraInfo(ExtraInfoArrayReadPackage InfosPackage)
    {
        // Reads the saved main-chair flag. If no element follows the delimiter, the current flag
        // is left as it is; otherwise one bool is read and assigned.
        InfosPackage.FindDelimiterAndSpoolToIt();

        // Check we have Extra Info to process
        int InfoElementsAvailable = InfosPackage.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot();

        if (InfoElementsAvailable < 1)
        {
            return;
        }

        this.Data.IsMainChair.Us = InfosPackage.GetNextBool();
    }

    /// <summary>
    /// While the block belongs to the construct, it is listed both in the global chair list and in
    /// ChairStore. On loss it is removed from both, and its occupant is released unless unit tests
    /// are running.
    /// </summary>
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct)
        {
            Objects.Instance.Chairs.Add(this);
            this.MainConstruct.iBlockTypeStorage.ChairStore.Add(this);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            Objects.Instance.Chairs.Remove(this);
            this.MainConstruct.iBlockTypeStorage.ChairStore.Remove(this);
            if (!SeltaVel.Core.Constants.Get.IsUnitTesting)
            {
                this.ReleaseInhabitant();
            }
        }
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_EnterChair", "Enter chair by looking at it and pressing <color=cyan>Q</color>"))
            .AddStatement(_locFile.Get("TechInfo_ExitChair", "Exit the chair by pressing <color=cyan>space</color>"))
            .AddStatement(_locFile.Get("TechInfo_MainChair", "Set the chair as the main chair by pressing <color=cyan>Q</color> when sitting in the chair"));
    }

    /// <summary>
    /// Moves the local player from this chair to the next or previous chair in ChairStore, wrapping
    /// at both ends; with fewer than two chairs it does nothing. Example with 3 chairs: from index
    /// 2, next gives 3, which wraps to 0; from index 0, previous gives -1, which wraps to 2.
    /// </summary>
    public void WarpToChair(bool IsWarpToNextChair)
    {
        if (this.MainConstruct.iBlockTypeStorage.ChairStore.Blocks.Count < 2) { return; }

        // The player leaves this seat before the target chair's Sit runs.
        this.Exit();
        int index = this.MainConstruct.iBlockTypeStorage.ChairStore.Blocks.IndexOf(this);

        // A chair missing from the store is treated as index 0, so next goes to index 1 and
        // previous goes to the last chair.
        if (index < 0) { index = 0; }
        if (IsWarpToNextChair)
        {
            index++;
            if (index >= this.MainConstruct.iBlockTypeStorage.ChairStore.Blocks.Count) { index = 0; }
        }
        else
        {
            index--;
            if (index < 0) { index = this.MainConstruct.iBlockTypeStorage.ChairStore.Blocks.Count - 1; }
        }

        this.MainConstruct.iBlockTypeStorage.ChairStore.Blocks[index].Sit();
        GUISoundManager.GetSingleton().PlayBeep();
    }

    /// <summary>
    /// Picks the cell where a player leaves the seat. The cell above is used if it and the cell
    /// above it are both empty. Otherwise the first of +z, -z, +x, -x is used whose cell at seat
    /// level and the cell above are both empty. If none qualify, the cell above is used anyway, and
    /// the chosen local cell is converted to global coordinates.
    /// </summary>
    public Vector3 GlobalPositionOfExitPoint()
    {
        IAllConstructBlock AC = this.GetConstructableOrSubConstructable();
        Vector3i exitpoint = this.LocalPosition + new Vector3i(0, 1, 0);

        if (AC.AllBasicsRestricted[this.LocalPosition.x, this.LocalPosition.y + 1, this.LocalPosition.z] == null
            && AC.AllBasicsRestricted[this.LocalPosition.x, this.LocalPosition.y + 2, this.LocalPosition.z] == null)
        {
            //standard
        }
        else if (AC.AllBasicsRestricted[this.LocalPosition.x, this.LocalPosition.y, this.LocalPosition.z + 1] == null
            && AC.AllBasicsRestricted[this.LocalPosition.x, this.LocalPosition.y + 1, this.LocalPosition.z + 1] == null)
        {
            exitpoint = this.LocalPosition + new Vector3i(0, 0, 1);
        }
        else if (AC.AllBasicsRestricted[this.LocalPosition.x, this.LocalPosition.y, this.LocalPosition.z - 1] == null
            && AC.AllBasicsRestricted[this.LocalPosition.x, this.LocalPosition.y + 1, this.LocalPosition.z - 1] == null)
        {
            exitpoint = this.LocalPosition + new Vector3i(0, 0, -1);
        }
        else if (AC.AllBasicsRestricted[this.LocalPosition.x + 1, this.LocalPosition.y, this.LocalPosition.z] == null
            && AC.AllBasicsRestricted[this.LocalPosition.x + 1, this.LocalPosition.y + 1, this.LocalPosition.z] == null)
        {
            exitpoint = this.LocalPosition + new Vector3i(1, 0, 0);
        }
        else if (AC.AllBasicsRestricted[this.LocalPosition.x - 1, this.LocalPosition.y, this.LocalPosition.z] == null
            && AC.AllBasicsRestricted[this.LocalPosition.x - 1, this.LocalPosition.y + 1, this.LocalPosition.z] == null)
        {
            exitpoint = this.LocalPosition + new Vector3i(-1, 0, 0);
        }

        return AC.AllBasicsRestricted.LocalToGlobal((Vector3)exitpoint);
    }
}
