/*
 * Feeds shells from an assigned ammo controller into the shell rack found by the feeler. While the
 * block is available to its construct, the construct's five-per-second scheduler calls
 * UpdateLoadNewShell. Where Net.IsClient is false, that method checks the links, the rack's space
 * and readiness, and any resource thresholds, takes a shell from the controller and gives it to
 * the rack. The next load is then timed from the propellant intake time multiplied by
 * LoadingTimeFactor. A server then sends the shell's model id, and SyncroniseUpdate on clients
 * puts the same shell into their rack. CheckStatus and the tooltip report the latest error code,
 * and CompareTo orders intakes by their load timers.
 */
using System;
using SeltaVel.Blocks.AdvCannonComponents.Shell_Model;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Profiling;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Core.Id;
using SeltaVel.Core.Pooling;

public class AdvCannonAmmoIntake : AdvCannonComponent, IComparable<AdvCannonAmmoIntake>
{
    public static ILocFile _locFile = Loc.GetFile("APS_AmmoIntake");

    /// <summary>
    /// Starts one second out in ComponentStart and is pushed forward after each load. CompareTo
    /// sorts intakes by this timer.
    /// </summary>
    private GameTimeUntil _timeWhenWeExpectToBeAbleToLoad = new GameTimeUntil();

    /// <summary>
    /// Holds the outcome of the latest load attempt. CheckStatus turns only cannot_afford_shell
    /// into a warning, and the tooltip shows every value except not_yet_ready_to_load.
    /// </summary>
    private AmmoIntakeErrorCode _errorCode;

    /// <summary>
    /// Multiplies the propellant intake time for each load. FeelerFlowDown resets it to 1 and
    /// raises it to 2 for a rack whose length capacity is above 1e8.
    /// </summary>
    public float LoadingTimeFactor { get; set; }  

    /// <summary>
    /// Holds the controller link, plus the local position and connection level read by SetExtraInfo
    /// and SetParameters1.
    /// </summary>
    public ConnectionInfo Info { get; set; } = new ConnectionInfo(0u);
    /// <summary>
    /// FeelerFlowDown sets this field, and until then the update loop reports no_shell_rack.
    /// </summary>
    public IShellRackModel _shellRackConnectedTo;

    public override void ComponentStart()
    {
        Info._construct = this.GetConstructableOrSubConstructable();
        Instruction = new AmmoIntakeUiInstruction(this);
        _timeWhenWeExpectToBeAbleToLoad.Now(1f);
    }

    public override void CheckStatus(SeltaVel.Common.StatusChecking.IStatusUpdate updater)
    {
        base.CheckStatus(updater);

        // Only the first matching problem is flagged, so a missing controller or storage hides the
        // affordability warning.
        if (Info.Controller == null)
        {
            updater.FlagError(this, _locFile.Get("Error_NotAssigned", "Not assigned an ammo controller"));
        }
        else if (!Info.Controller.HasModel)
        {
            updater.FlagError(this, _locFile.Get("Error_ControllerLacksShell", "Ammo controller has no shell"));
        }
        else if (!Info.Controller.ShellModelPartsAndmesh.ShellValid)
        {
            updater.FlagError(this, _locFile.Get("Error_InvalidDesign", "Ammo controller has an invalid shell design"));
        }
        else if (MainConstruct.StorageRestricted.Ammo.IsThereAccessibleStorageAtAll() !=
                 StoresAvailability.Yes)
        {
            updater.FlagError(this, _locFile.Get("Error_NoAmmoStorage", "Vehicle has no ammunition storage"));
        }
        else if (_errorCode == AmmoIntakeErrorCode.cannot_afford_shell)
        {
            updater.FlagWarning(this, _locFile.Get("Warning_NotEnoughAmmoToReload", "Not enough ammunition in storage to reload"));
        }
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct)
        {
            // The scheduler registration and the intake store entry are added and removed
            // together, so an intake lost to its construct stops loading.
            MainConstruct.SchedulerRestricted.RegisterFor5PerSecond(UpdateLoadNewShell);
            MainConstruct.iBlockTypeStorage.AdvCannonAmmoIntakeStore.Add(this);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.SchedulerRestricted.UnregisterFor5PerSecond(UpdateLoadNewShell);
            MainConstruct.iBlockTypeStorage.AdvCannonAmmoIntakeStore.Remove(this);
        }
    }

    private void UpdateLoadNewShell(ITimeStep dt)
    {
        if (Net.IsClient) return;
        
        // Both early returns come before the profiler's Start, so every Start reaches the matching
        // Finish at the end.
        if (Node == null || MainConstruct.MunitionsWaitingToBeLoaded) return;
        if (P.Active) AbstractModule<ApsProfile>.Instance.Intake.Start();
        // The checks are ordered, and the first failing one sets _errorCode.
        if (Info.Controller == null)
        {
            _errorCode = AmmoIntakeErrorCode.not_linked_to_an_ammo_controller;
        }
        else if (_shellRackConnectedTo == null)
        {
            _errorCode = AmmoIntakeErrorCode.no_shell_rack;
        }
        else if (Node == null)
        {
            _errorCode = AmmoIntakeErrorCode.not_linked_to_a_node;
        }
        else if (!Info.Controller.HasModel)
        {
            _errorCode = AmmoIntakeErrorCode.controller_has_no_shell;
        }
        else if (_shellRackConnectedTo.IsFull)
        {
            _errorCode = AmmoIntakeErrorCode.no_space_in_rack;
        }
        else
        {
            // Both the intake's own timer and the rack's readiness must allow a load. Otherwise
            // _errorCode keeps its previous value.
            if (_timeWhenWeExpectToBeAbleToLoad.Happened && _shellRackConnectedTo.IsReadyToTakeShell())
            {
                // The thresholds are percentages: a material fraction of 0.3 gives 30, which
                // blocks loading when the governing block's MinResorucePercentBeforeFiring is 50.
                // Each resource is checked only if the governing block is restricted by it.
                if (Node.GoverningBlock != null && Node.GoverningBlock.IsAmmoRestriction && 100f * MainConstruct.GetForce().Material.GetFraction() < Node.GoverningBlock.WeaponData.MinResorucePercentBeforeFiring)
                {
                    _errorCode = AmmoIntakeErrorCode.cannot_afford_shell;
                }
                else if (Node.GoverningBlock != null && Node.GoverningBlock.IsEnergyRestriction && 100f * MainConstruct.GetForce().Energy.GetFraction() < Node.GoverningBlock.WeaponData.MinResorucePercentBeforeFiring)
                {
                    _errorCode = AmmoIntakeErrorCode.cannot_afford_shell;
                }
                else
                {
                    // The else branch below returns this shell's ammo cost to storage when the
                    // rack refuses it, so a refused shell is not paid for.
                    var shellToTake = Info.Controller.GetShellIfAmmoIsAvailable(Node.ShellDiameter);
                    if (shellToTake == null)
                    {
                        // With no ammo available, the next attempt waits 0.95 s instead of
                        // retrying on every 0.2 s tick.
                        _timeWhenWeExpectToBeAbleToLoad.Now(0.95f);
                        _errorCode = AmmoIntakeErrorCode.cannot_afford_shell;
                    }
                    else
                    {
                        _errorCode = _shellRackConnectedTo.TakeShellIfPossible(shellToTake);
                        if (_errorCode == AmmoIntakeErrorCode.no_issues)
                        {
                            PlayLoadingSound();
                            Info.Controller.IncrementShellsInPlay();
                            // For example, a 4 s intake time with a factor of 2 waits 8 s. The
                            // time comes from ShellToIntake, fetched again from the controller at
                            // the node's diameter.
                            _timeWhenWeExpectToBeAbleToLoad.Now((ShellToIntake.Propellant.IntakeTime) * LoadingTimeFactor);
                            
                            if (Net.IsServer)
                            {
                                // Clients receive only the model id and rebuild the shell
                                // themselves in SyncroniseUpdate.
                                LoadOnClients(shellToTake);
                            }
                        }
                        else
                        {
                            var ammoCost = shellToTake.AmmoCost.GetAmmoCost();
                            MainConstruct.StorageRestricted.Ammo.GiveBack(ammoCost);
                        }
                    }
                }
            }
        }

        if (P.Active) AbstractModule<ApsProfile>.Instance.Intake.Finish();
    }

    /// <summary>
    /// Loads at once, skipping the intake timer, the resource thresholds and the availability
    /// check. Returns true only when the rack accepts the shell.
    /// </summary>
    public bool LoadNewShellFreeIgnoreTime()
    {
        if (Net.IsClient || Node == null ||  MainConstruct.MunitionsWaitingToBeLoaded || Info.Controller == null || _shellRackConnectedTo == null || Node == null || !Info.Controller.HasModel)  return false;
        if(_shellRackConnectedTo.IsFull) return false;
        
        // Moves the rack's next load time one second into the past, so the rack's timing does not
        // block this load.
        _shellRackConnectedTo.NextLoadTime.Now(-1f);
        var shellToTake = Info.Controller.GetShellAtDiameter(Node.ShellDiameter);
        if (_shellRackConnectedTo.TakeShellIfPossible(shellToTake) == AmmoIntakeErrorCode.no_issues)
        {
            Info.Controller.IncrementShellsInPlay();
            // The intake's wait is extended by one load time, here through Postpone instead of
            // Now.
            _timeWhenWeExpectToBeAbleToLoad.Postpone(ShellToIntake.Propellant.IntakeTime * LoadingTimeFactor);
                            
            if (Net.IsServer)
            {
                LoadOnClients(shellToTake);
            }
            
            return true;
        }

        return false;
    }

    private void LoadOnClients(ShellModel shellToTake)
    {
        // Only the shell's model id is sent, and SyncroniseUpdate on the receiving side resolves
        // it at that node's diameter.
        this.GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(this,
            shellToTake.PartsAndMesh.ModelId.Id);
    }

    private void PlayLoadingSound()
    {
        var soundRequest = item.Sounds.CreateSoundRequest(0, GameWorldPosition);
        // Nothing plays when the item yields no sound request.
        if (soundRequest == null) return;
        
        soundRequest.Priority = SoundPriority.Low;
        soundRequest.MinDistance = 0.5f;
        soundRequest.Volume = 0.05f;
        
        Pooler.GetPool<AdvSoundManager>().PlaySound(soundRequest);
    }

    public override void SyncroniseUpdate(int i1)
    {
        // Runs on receivers of the server's sync. The wait is set from the raw intake time,
        // without LoadingTimeFactor.
        var shell = ShellModelMasterList.Instance.GetShellFromModel(new ObjectId(i1), Node.ShellDiameter);
        if (shell != null)
        {
            var error = _shellRackConnectedTo.TakeShellIfPossible(shell);
            if (error == AmmoIntakeErrorCode.no_issues)
            {
                _timeWhenWeExpectToBeAbleToLoad.Now(shell.Propellant.IntakeTime);
                PlayLoadingSound();
            }
            else
            {
                AdvLogger.LogError($"Client did not accept the shell ({error})");
            }
        }
    }

    /// <summary>
    /// Read fresh on each access, so the controller and the node must both be non-null wherever it
    /// is used.
    /// </summary>
    private ShellModel ShellToIntake => Info.Controller.GetShellAtDiameter(Node.ShellDiameter);

    public override void FeelerFlowDown(AdvCannonFeeler feeler)
    {
        // The factor is reset before linking, so a doubling left from an earlier rack does not
        // carry over.
        LoadingTimeFactor = 1f;
        if (feeler.lastShellRack == null)
        {
            AdvLogger.LogError("Last shell rack should not be null");
        }
        else
        {
            _shellRackConnectedTo = feeler.lastShellRack;
            _shellRackConnectedTo.Intakes.Add(this);
            // The tooltip describes such a rack as the firing piece itself, and loading from it
            // takes twice as long.
            if (_shellRackConnectedTo.LengthCapacity > 100000000f)
                LoadingTimeFactor = 2f;
        }

        // The intake joins the node's list even when no rack was found.
        Node.intakes.Add(this);
    }

    public void ResetTime()
    {
        // Lets the next scheduled update load straight away.
        _timeWhenWeExpectToBeAbleToLoad.Now(0.0f);
    }

    public void DelayReload(float delay = 1f)
    {
        // The default is the one-second wait an intake also has at start.
        // Only ever extends the wait; a shorter delay than the time remaining is ignored.
        if (_timeWhenWeExpectToBeAbleToLoad.TimeUntil < delay)
            _timeWhenWeExpectToBeAbleToLoad.Now(delay);
    }

    protected override int ConnectionType => 7;

    public AmmoIntakeUiInstruction Instruction { get; set; }

    public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
    {
        base.SetExtraInfo(v);
        v.FindDelimiterAndSpoolToIt(DelimiterType.Versioning);
        // At least four values must follow the versioning delimiter, read as x, y and z then the
        // connection level. With fewer values, Info is left unchanged.
        var valueCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Versioning);
        if (valueCount < 4)
            return;
        Info.LocalPosition.Us = new Vector3i(v.GetNextInt(), v.GetNextInt(), v.GetNextInt());
        Info.ConnectionLevel.Us = v.GetNextInt();
    }

    public override void SetParameters1(Vector4 parameters)
    {
        // The values are cast to int, which truncates toward zero, so 2.7 becomes 2.
        Info.LocalPosition.Us = new Vector3i((int) parameters.x, (int) parameters.y, (int) parameters.z);
        Info.ConnectionLevel.Us = (int) parameters.w;
    }

    public AdvAmmoController GetAmmoController()
    {
        return Info.Controller;
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        var technicalDetailLevel = 400;

        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Ammo intake"),
            _locFile.Get("SpecialDescription",
                "Loads APS shells from a selected APS ammo customizer into the connected APS auto-loader or APS ammo clip"));

        if (LinkedUp)
        {
            if (Info.Controller != null)
            {
                tip.Add(Position.AtTop, _locFile.Format("Tip_ConnectedToController", "Connected to controller {0}",
                    Info.Controller.IdSet.ParseName()));

                if (_shellRackConnectedTo != null && Node != null &&
                    Info.Controller.HasModel && ShellToIntake != null)
                {
                    var fullReloadTime = LoadingTimeFactor * ShellToIntake.Propellant.IntakeTime;
                    // Any remaining wait below one second is shown as ready to load.
                    if (_timeWhenWeExpectToBeAbleToLoad.TimeUntil < 1f)
                    {
                        tip.Add(Position.AtEnd, new ProTipSegment_Text(technicalDetailLevel,
                            _locFile.Get("Tip_ReadyToLoad", "Ready to load")));
                    }
                    else
                    {
                        tip.Add(Position.AtEnd, new ProTipSegment_Text(technicalDetailLevel,
                            _locFile.Format("Tip_CanReloadIn", "Can reload in: <<{0}s>>",
                                Rounding.R0(_timeWhenWeExpectToBeAbleToLoad.TimeUntil))));
                    }

                    tip.Add(Position.AtEnd, new ProTipSegment_Text(technicalDetailLevel,
                        _locFile.Format("Tip_LoadingTime", "Loading time: <<{0}s>>",
                            Rounding.R1(fullReloadTime))));

                    if (_shellRackConnectedTo.LengthCapacity > 100000000.0)
                    {
                        tip.Add(Position.AtEnd, new ProTipSegment_Text(technicalDetailLevel,
                            _locFile.Get("Tip_ConnectedDirectly",
                                "Connected directly to the firing piece, reload time doubled.")));
                    }
                    else if (LoadingTimeFactor < 1.0)
                    {
                        tip.Add(Position.AtEnd, new ProTipSegment_Text(technicalDetailLevel,
                            _locFile.Format("Tip_ConnectedToBeltFed",
                                "Connected to {0}mm beltfeeder, loading time reduced to <<{1}%>>",
                                Rounding.R0(1000f * Node.ShellDiameter), Rounding.R1(100f * LoadingTimeFactor))));
                    }

                    // The code is hidden where Net.IsClient is true, because the update loop that
                    // sets it never runs there.
                    if (!Net.IsClient && _errorCode != AmmoIntakeErrorCode.not_yet_ready_to_load)
                    {
                        tip.Add(Position.AtEnd, new ProTipSegment_Text(technicalDetailLevel,
                            _locFile.Format("Tip_LatestError", "The latest status message was \"{0}.\"",
                                _errorCode)));
                    }
                }

                tip.SetSpecial_Interaction(_locFile.Get("Tip_ViewSupply",
                    "Press <<Q>> to view your ammo supply connection."));
            }
            else
            {
                tip.SetSpecial_Interaction(_locFile.Get("Tip_SelectSupply",
                    "Press <<Q>> to <<select an ammo supply to connect to>>"));
            }
        }
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to an APS autoloader or ammo clip.");
    }

    public override void Secondary(Transform T)
    {
        // The connection UI opens only once a node exists.
        if (Node == null) return;
        new AmmoConnectionUi(new AmmoConnection(this)).ActivateGui(GuiActivateType.Stack);
    }

    public override void PrepForDelete()
    {
        base.PrepForDelete();
        // Releases the UI instruction created in ComponentStart before the block goes away.
        Instruction.CleanUp();
        Instruction = null;
    }

    public int CompareTo(AdvCannonAmmoIntake other)
    {
        if (ReferenceEquals(this, other)) return 0;
        // A null other sorts after this intake, and all other orderings follow the timers' own
        // comparison.
        if ((object) other == null) return 1;
        return _timeWhenWeExpectToBeAbleToLoad.CompareTo(other._timeWhenWeExpectToBeAbleToLoad);
    }
}
