/*
 * Shared state and behaviour for every shell rack: a chamber slot (LoadedShell), a list of
 * physical containers, the intakes that feed the rack, the ejectors, and a reload timer. Intakes
 * push shells through TakeShellIfPossible, into the chamber or into the first container with room.
 * Subclasses move shells into the chamber in LoadShellIfPossible, and firing pops them with
 * GetNextShell, which restarts NextLoadTime. ShellCount covers the chamber plus every container;
 * it is kept up to date step by step and can be rebuilt with RecheckShellCount. Capacity and
 * loading speed depend on the diameter, the containers and how those containers face the
 * autoloader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Help;
using UnityEngine;
using SeltaVel.Core.Types;

public abstract class ShellRackModelAbstract : IShellRackModel
{
    protected bool _allowLoadingWithoutClip;

    public abstract bool LoadShellIfPossible();

    public List<AdvAmmoEjector> Ejectors { get; private set; }

    public List<AdvCannonAmmoIntake> Intakes { get; private set; }

    public List<ShellRackPhysicalContainer> Containers { get; private set; }

    public ShellRackData Data { get; }

    /// <summary>
    /// Counts containers only; the chamber slot is not included.
    /// </summary>
    public int ContainerCount { get => Containers.Count; }

    public virtual bool IsFiringPiece { get => false; }

    public bool IsFull { get => ShellCount >= ShellCapacity; }

    /// <summary>
    /// True once the reload time set by the last GetNextShell pop has elapsed.
    /// </summary>
    public virtual bool ReadyToLoad { get => NextLoadTime.Happened; }

    public int ShellCount { get; set; }

    public int ShellCapacity { get; protected set; }

    public float LengthCapacity { get; }

    public float LengthLoadingTimeFactor { get; }

    public float LoadingTimeFactor { get; protected set; }

    public float Diameter { get; protected set; }

    public ShellModel LoadedShell { get; set; }

    public GameTimeUntil NextLoadTime { get; } = new GameTimeUntil();

    protected ShellRackModelAbstract(ShellRackData shellRackData, float lengthCapacity, bool allowLoadingWithoutClip)
    {
        this.Data = shellRackData;
        // The back-reference lets ShellRackData.Save read the current chamber contents.
        this.Data.ShellRackModel = (IShellRackModel)this;
        this._allowLoadingWithoutClip = allowLoadingWithoutClip;
        this.LengthCapacity = lengthCapacity;
        this.ShellCount = 0;
        this.LengthLoadingTimeFactor = 1f;
        this.Containers = new List<ShellRackPhysicalContainer>();
        this.Ejectors = new List<AdvAmmoEjector>();
        this.Intakes = new List<AdvCannonAmmoIntake>();
        // With no containers yet this gives 1 × 1 / (1 + 0) = 1.
        this.CalculateLoadingTimeFactor();
    }

    public virtual string GetStateString() => "";

    public void ClearShells()
    {
        // true registers each discarded shell as destroyed; ClearLoadedShell lowers the count, and
        // the count is then forced to 0.
        foreach (ShellRackPhysicalContainer container in this.Containers)
            container.DiscardAll(true);
        if (this.LoadedShell != null)
            this.ClearLoadedShell(true);
        this.ShellCount = 0;
    }

    public void ClearLoadedShell(bool registerDeletionOfShell)
    {
        if (this.LoadedShell == null)
            return;
        // Ejectors pass false because their shells are ejected physically rather than deleted.
        if (registerDeletionOfShell)
            this.LoadedShell.PartsAndMesh.ShellDestroyed();
        this.LoadedShell = (ShellModel)null;
        --this.ShellCount;
    }

    public void AddPhysicalContainer(ShellRackPhysicalContainer newContainer)
    {
        // A container longer than the rack's length capacity is silently ignored and never joins
        // the rack.
        if ((double)newContainer.LengthCapacity > (double)this.LengthCapacity)
            return;
        this.Containers.Add(newContainer);
        newContainer.Rack = this;
        this.CalculateLoadingTimeFactor();
    }

    public void ClearPhysicalContainers()
    {
        // The factor is recomputed before the list is emptied, so it reflects the removed
        // containers until the next AddPhysicalContainer.
        this.CalculateLoadingTimeFactor();
        this.Containers.Clear();
    }

    protected void CalculateLoadingTimeFactor()
    {
        // Only the direction term varies, because LengthLoadingTimeFactor is fixed at 1 by the
        // constructor.
        this.LoadingTimeFactor = this.LengthLoadingTimeFactor * this.MultipleDirectionsSpeedUpFactor();
    }

    public void MoveShellsDownRack()
    {
        // Moves at most one shell per call: the front shell of the first container that has one is
        // moved down into the container before it, provided that container has room.
        for (int index = 0; index < this.ContainerCount - 1; ++index)
        {
            if (this.Containers[index + 1].ShellCount >= 1 && this.Containers[index].IsThereRoomForShell(this.Containers[index + 1].ShellList[0]))
            {
                this.Containers[index].AddShell(this.Containers[index + 1].GetNextShell(true), false);
                break;
            }
        }
    }

    public virtual ShellModel GetNextShell(bool popIt)
    {
        if (this.LoadedShell == null)
            return (ShellModel)null;
        ShellModel loadedShell = this.LoadedShell;
        if (popIt)
        {
            // Example: a reload time of 4 s and a factor of 0.5 mean the next load can happen in 2
            // s.
            this.NextLoadTime.Now(this.LoadedShell.Propellant.ReloadTime * this.LoadingTimeFactor);
            this.LoadedShell = (ShellModel)null;
            --this.ShellCount;
        }
        return loadedShell;
    }

    public ShellModel PeekNextShell()
    {
        if (this.LoadedShell != null)
            return this.LoadedShell;
        if (this.ContainerCount == 0 || this.ShellCount == 0)
            return (ShellModel)null;
        foreach (ShellRackPhysicalContainer container in this.Containers)
        {
            // GetNextShell(false) on the container returns its front shell without removing it.
            if (container.ShellCount > 0)
                return container.GetNextShell(false);
        }
        return (ShellModel)null;
    }

    /// <summary>
    /// Allows a shell up to 0.01% longer than the capacity, which absorbs float rounding.
    /// </summary>
    protected bool IsShellLengthOk(ShellModel shell) => (double)shell.Propellant.TotalLength <= (double)this.LengthCapacity * 1.0001;

    /// <summary>
    /// The factor multiplies the reload time, so more facing directions mean faster reloads;
    /// containers facing 2 distinct directions give 1 / 3.
    /// </summary>
    public float MultipleDirectionsSpeedUpFactor() => 1f / (1f + (float)this.UniqueDirections());

    public int UniqueDirections() => this.Containers.Select<ShellRackPhysicalContainer, Vector3i>((Func<ShellRackPhysicalContainer, Vector3i>)(t => t.OrientationToAutoloader)).Distinct<Vector3i>().Count<Vector3i>();

    public float MaxRpm(ShellModel shell, bool checkIntakes = false)
    {
        // Rate from the reload alone; for example, a factor of 0.5 and a reload of 4 s give 0.5
        // shells/s, which is 30 rpm. With checkIntakes the lower of this and the combined intake
        // rate is used.
        float shellsPerSecond = 1f / (this.LoadingTimeFactor * shell.Propellant.ReloadTime);
        if (checkIntakes)
        {
            float intakeShellsPerSecond = this.SumOfIntakeLoadingFactor() / shell.Propellant.IntakeTime;
            shellsPerSecond = Mathf.Min(shellsPerSecond, intakeShellsPerSecond);
        }
        return shellsPerSecond * 60f;
    }

    private float SumOfIntakeLoadingFactor()
    {
        float total = 0.0f;
        for (int index = 0; index < this.Intakes.Count; ++index)
        {
            AdvCannonAmmoIntake intake = this.Intakes[index];
            // Each intake contributes its own rate multiplier, 1 / its loading factor, so two
            // intakes at factor 1 sum to 2.
            total += 1f / intake.LoadingTimeFactor;
        }
        return total;
    }

    public virtual void SetDiameter(float diameter)
    {
        this.Diameter = diameter;
        // Capacity starts at 1 for the chamber and adds each container's round count at the
        // diameter converted to mm; two containers holding 4 each give 9.
        this.ShellCapacity = 1;
        foreach (ShellRackPhysicalContainer container in this.Containers)
            this.ShellCapacity += container.MaximumRoundCountForDiameter(Rounding.FloatMToIntMm(diameter));
    }

    public void RecheckShellCount()
    {
        this.ShellCount = this.LoadedShell == null ? 0 : 1;
        foreach (ShellRackPhysicalContainer container in this.Containers)
            this.ShellCount += container.ShellCount;
    }

    /// <summary>
    /// True while at least two slots are free; once only one slot is left, the rack also waits for
    /// the load timer. For example, with capacity 9, a count of 7 is always accepted.
    /// </summary>
    public virtual bool IsReadyToTakeShell() => this.ShellCount < this.ShellCapacity - 1 || this.ReadyToLoad;

    public bool LoadSavedShells(
      AdvCannonFiringPiece firingPiece,
      ReloadType reloadType,
      ResourceStoreCollection resourceStores)
    {
        // Every reload type except Free must draw on resource stores, so loading fails without
        // them.
        if (resourceStores == null && reloadType != ReloadType.Free)
            return false;
        // Restores the chambered shell only when the firing piece has a node, an id was saved, and
        // the chamber is empty.
        if (firingPiece.Node != null && this.Data.LoadedShellId.Us != -1 && this.LoadedShell == null)
        {
            AdvAmmoController advAmmoController = ((IAllConstructBlock)firingPiece.MainConstruct).iBlockTypeStorageSpecific.AmmoControllerStore.FindById(this.Data.LoadedShellId.Us);
            // The controller is looked up on the main construct first, then on the subconstruct if
            // the firing piece sits on one.
            if ((Block)advAmmoController == (Block)null && firingPiece.IsOnSubConstructable)
                advAmmoController = ((IAllConstructBlock)firingPiece.SubConstruct).iBlockTypeStorageSpecific.AmmoControllerStore.FindById(this.Data.LoadedShellId.Us);
            if ((Block)advAmmoController != (Block)null && advAmmoController.HasModel && advAmmoController.ShellModelPartsAndmesh.ShellValid)
            {
                ShellModel shellAtDiameter = advAmmoController.GetShellAtDiameter(firingPiece.Node.ShellDiameter, 1f);
                if (shellAtDiameter != null)
                {
                    if (reloadType == ReloadType.UseMaterial)
                    {
                        float materialCost = shellAtDiameter.AmmoCost.GetAmmoCost() / GameConstants.MaterialToAmmoRatio;
                        // If the store returns an amount other than the full material cost, the
                        // whole load fails; the saved id is kept, so a later call can retry.
                        if ((double)materialCost != (double)resourceStores.TakeMaterialsWithTotalCheck(materialCost, true))
                            return false;
                    }
                    this.LoadedShell = shellAtDiameter;
                    ++this.ShellCount;
                    shellAtDiameter.PartsAndMesh.ShellCreated();
                }
            }
            // The id is consumed after the attempt, even when the controller or the shell was not
            // found, so a later call does not repeat the restore.
            this.Data.LoadedShellId.Us = -1;
        }
        return this.LoadContainers(reloadType, resourceStores);
    }

    protected virtual bool LoadContainers(
      ReloadType reloadType,
      ResourceStoreCollection resourceStores)
    {
        return true;
    }

    public float TotalShellMaterialCost()
    {
        // Containers report their own totals; the chambered shell's ammo cost is converted to
        // material by the same ratio used when loading, and a missing cost counts as 0.
        float containersCost = this.Containers.Sum<ShellRackPhysicalContainer>((Func<ShellRackPhysicalContainer, float>)(C => C.TotalShellCost));
        float? loadedShellCostOrNull;
        if (this.LoadedShell == null)
        {
            loadedShellCostOrNull = new float?();
        }
        else
        {
            float? ammoCost = this.LoadedShell.AmmoCost.GetAmmoCost();
            float ratio = GameConstants.MaterialToAmmoRatio;
            loadedShellCostOrNull = ammoCost.HasValue ? new float?(ammoCost.GetValueOrDefault() / ratio) : new float?();
        }
        float loadedShellCost = loadedShellCostOrNull ?? 0.0f;
        return containersCost + loadedShellCost;
    }

    public virtual AmmoIntakeErrorCode TakeShellIfPossible(ShellModel newShell)
    {
        // Racks that allow loading without a clip put the shell straight into an empty chamber
        // when the length fits and the timer has elapsed.
        if (this._allowLoadingWithoutClip && this.LoadedShell == null && (this.IsShellLengthOk(newShell) && this.ReadyToLoad))
        {
            this.LoadedShell = newShell;
            ++this.ShellCount;
            return AmmoIntakeErrorCode.no_issues;
        }
        foreach (ShellRackPhysicalContainer container in this.Containers)
        {
            // Containers are tried in list order, checking the diameter in mm and the propellant
            // length; the first one with room takes the shell.
            if (container.IsThereRoomForShell(Rounding.FloatMToIntMm(newShell.Diameter), newShell.Propellant.TotalLength))
            {
                container.AddShell(newShell, true);
                return AmmoIntakeErrorCode.no_issues;
            }
        }
        // Belt racks use this result to try the chamber as a fallback.
        return AmmoIntakeErrorCode.no_space_in_rack;
    }
}
