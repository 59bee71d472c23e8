/*
 * APS rack that alternates between a loading phase and a firing phase, like a belt-fed clip. While
 * ReloadingClip it accepts shells from intakes and refuses to fire. Once the rack is full,
 * CheckForFiringStateSwitch waits for a delay derived from the last intake time and then switches
 * to Firing. In Firing, intakes are refused and shells move from the containers into the chamber
 * and are fired. UpdateLoadingState returns the rack to loading when it runs empty, has no
 * containers, or has not fired for TimeBeforeReload seconds. Diameter-based reload scaling and
 * cycle-length estimates are also computed here.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using System.Linq;
using UnityEngine;

public class BeltFeedShellRackModel : ShellRackModelAbstract
{
    public static ILocFile _locFile;

    /// <summary>
    /// Stamped each time a shell is popped for firing; read for the idle timeout, the state string
    /// and the firing-switch delay.
    /// </summary>
    private readonly GameTime _lastFired = new GameTime();

    /// <summary>
    /// Every new rack starts in the loading phase, so it must fill completely before it can fire.
    /// </summary>
    public BeltFeedShellRackModel.eState State { get; private set; } = BeltFeedShellRackModel.eState.ReloadingClip;

    /// <summary>
    /// Seconds without firing after which UpdateLoadingState sends the rack back to loading.
    /// </summary>
    public float TimeBeforeReload = 60f;

    /// <summary>
    /// Intake time of the most recently accepted shell, already scaled by the first intake's
    /// loading factor.
    /// </summary>
    private float _lastShellLoadTime;

    /// <summary>
    /// Game time at which the pending switch to Firing happens; 0 means no switch is scheduled yet.
    /// </summary>
    private float _loadCycleFinishedAt;

    static BeltFeedShellRackModel()
    {
        BeltFeedShellRackModel._locFile = Loc.GetFile("APS_BeltFedShellRackModel");
    }

    public BeltFeedShellRackModel(ShellRackData shellRackData, float lengthCapacity, bool allowLoadingWithoutClip)
        : base(shellRackData, lengthCapacity, allowLoadingWithoutClip)
    {
    }

    public override string GetStateString()
    {
        return this.State == BeltFeedShellRackModel.eState.Firing ? BeltFeedShellRackModel._locFile.Format("State_Firing", "In the firing state. Will wait {0} seconds after firing stops to enter the loading state. Will enter loading state if clip is emptied. Last fired {1} seconds ago.", (object)this.TimeBeforeReload, (object)Rounding.R0(this._lastFired.Since)) : BeltFeedShellRackModel._locFile.Get("Return_Loading", "In the loading state. Cannot fire until reloaded");
    }

    public override ShellModel GetNextShell(bool popIt)
    {
        // The state is refreshed first, so a full rack whose wait has expired can fire on this
        // same call.
        this.CheckForFiringStateSwitch();
        if (this.State != BeltFeedShellRackModel.eState.Firing || this.LoadedShell == null)
            return (ShellModel)null;
        ShellModel loadedShell = this.LoadedShell;
        if (popIt)
        {
            this.NextLoadTime.Now(this.LoadedShell.Propellant.ReloadTime * this.LoadingTimeFactor);
            this.LoadedShell = (ShellModel)null;
            // Unlike the base GetNextShell, popping also restarts the idle timer that
            // UpdateLoadingState compares against TimeBeforeReload.
            this._lastFired.Now();
            --this.ShellCount;
        }
        return loadedShell;
    }

    protected void UpdateLoadingState()
    {
        // An empty rack, or a rack with no containers, always drops to loading. Otherwise it stays
        // in its current state while the last shot is no older than TimeBeforeReload. Either way
        // the fall-through below sets ReloadingClip.
        if (this.ShellCount == 0 || this.ContainerCount == 0)
            this.State = BeltFeedShellRackModel.eState.ReloadingClip;
        else if ((double)this._lastFired.Since <= (double)this.TimeBeforeReload)
            return;
        this.State = BeltFeedShellRackModel.eState.ReloadingClip;
    }

    public override bool IsReadyToTakeShell()
    {
        // A full rack refuses intake before the state is refreshed, so a full rack never leaves
        // Firing through this path.
        if (this.ShellCount == this.ShellCapacity)
            return false;
        this.UpdateLoadingState();
        return this.State == BeltFeedShellRackModel.eState.ReloadingClip;
    }

    public override AmmoIntakeErrorCode TakeShellIfPossible(ShellModel newShell)
    {
        this.UpdateLoadingState();
        if (this.State != BeltFeedShellRackModel.eState.ReloadingClip)
            return AmmoIntakeErrorCode.clip_firing;
        AmmoIntakeErrorCode shellIfPossible = base.TakeShellIfPossible(newShell);
        // When the base call finds every container full, the shell may still go straight into an
        // empty chamber. This needs at least one container, a shell that fits the length capacity,
        // and an elapsed load timer.
        if (shellIfPossible == AmmoIntakeErrorCode.no_space_in_rack && this.Containers.Count > 0 && this.LoadedShell == null && this.IsShellLengthOk(newShell) && this.ReadyToLoad)
        {
            this.LoadedShell = newShell;
            ++this.ShellCount;
            shellIfPossible = AmmoIntakeErrorCode.no_issues;
        }
        if (shellIfPossible == AmmoIntakeErrorCode.no_issues)
            this._lastShellLoadTime = newShell.Propellant.IntakeTime * (this.Intakes.FirstOrDefault<AdvCannonAmmoIntake>()?.LoadingTimeFactor ?? 1f);
        return shellIfPossible;
    }

    public override bool LoadShellIfPossible()
    {
        this.CheckForFiringStateSwitch();
        // Chambering happens only while firing, with an empty chamber, at least one container and
        // at least one shell. ShellCount is unchanged because the shell stays inside the rack.
        if (!this.ReadyToLoad || this.State != BeltFeedShellRackModel.eState.Firing || (this.LoadedShell != null || this.ContainerCount == 0) || this.ShellCount == 0)
            return false;
        foreach (ShellRackPhysicalContainer container in this.Containers)
        {
            if (container.ShellCount > 0)
            {
                this.LoadedShell = container.GetNextShell(true);
                return true;
            }
        }
        return false;
    }

    public void CheckForFiringStateSwitch()
    {
        // A switch is considered only for a full rack with containers that is still loading.
        if (!this.IsFull || this.ContainerCount == 0 || this.State == BeltFeedShellRackModel.eState.Firing)
            return;
        if ((double)this._loadCycleFinishedAt == 0.0)
        {
            // The first qualifying call schedules the switch for the last-fired timestamp plus
            // twice the last intake time; for example, 100 + 2 × 1.5 gives 103. A later call at or
            // after that time performs the switch.
            this._loadCycleFinishedAt = this._lastFired.Last + this._lastShellLoadTime * 2f;
        }
        else if ((double)GameTimer.Instance.TimeCache >= (double)this._loadCycleFinishedAt)
        {
            // Resetting to the 0 sentinel lets the next fill schedule a fresh switch time.
            this._loadCycleFinishedAt = 0.0f;
            this.State = BeltFeedShellRackModel.eState.Firing;
        }
    }

    public override void SetDiameter(float diameter)
    {
        base.SetDiameter(diameter);
        // This replaces the factor from CalculateLoadingTimeFactor; a later AddPhysicalContainer
        // call recomputes it with the base formula. The new value is then pushed to every intake.
        this.LoadingTimeFactor = this.GetReloadTimeFactor(diameter);
        foreach (AdvCannonAmmoIntake intake in this.Intakes)
            intake.LoadingTimeFactor = this.LoadingTimeFactor;
    }

    /// <summary>
    /// Diameter is in metres; for example, 1 m gives 0.75 × 1^0.45 = 0.75.
    /// </summary>
    public float GetReloadTimeFactor(float diameter) => 0.75f * Mathf.Pow(diameter, 0.45f);

    public float FiringCycleLength(ShellModel shell)
    {
        // Time to fire a full rack: the first shot is already chambered, so capacity 11, reload 2
        // s and factor 0.75 give 10 × 2 × 0.75 = 15 s.
        return (float)(this.ShellCapacity - 1) * shell.Propellant.ReloadTime * this.LoadingTimeFactor;
    }

    public float LoadingCycleLength(ShellModel shell)
    {
        int count = this.Intakes.Count;
        if (count == 0)
            return 0.0f;
        float intakeTime = shell.Propellant.IntakeTime * (this.Intakes.FirstOrDefault<AdvCannonAmmoIntake>()?.LoadingTimeFactor ?? 1f);
        // The intakes share the refill and one slot per intake is not counted. For example,
        // capacity 11, 2 intakes and an intake time of 1.5 s give 9 × 1.5 / 2 = 6.75 s. The result
        // is clamped at 0 and is 0 with no intakes.
        return Mathf.Max(0.0f, (float)(this.ShellCapacity - count) * intakeTime / (float)count);
    }

    public float UptimeFraction(ShellModel shell)
    {
        float firingLength = this.FiringCycleLength(shell);
        float loadingLength = this.LoadingCycleLength(shell);
        // Share of the full cycle spent firing; with the figures above, 15 / (15 + 6.75) ≈ 0.69.
        // If both lengths are 0, the division yields NaN.
        return firingLength / (firingLength + loadingLength);
    }

    protected override bool LoadContainers(ReloadType reloadType, ResourceStoreCollection resourceStores)
    {
        foreach (ShellRackPhysicalContainer container in this.Containers)
        {
            // Loading stops at the first container whose clip fails to restore its saved shells.
            if (!container.AmmoClip.LoadSavedShells(reloadType, resourceStores))
                return false;
        }
        return true;
    }

    public enum eState
    {
        ReloadingClip,
        Firing,
    }
}
