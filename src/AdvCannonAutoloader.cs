/*
 * Holds one shell in an autoloader block and runs its loading cycle. When the block joins a
 * construct, StateChanged tries an immediate load and registers UpdateLoadShells with the
 * construct's restricted scheduler. Each tick then sounds on the change to having a shell, moves
 * shells down the rack, and loads when allowed. Losing the block or construct clears the loaded
 * shell and unregisters the update. On death a loaded shell leaves through the first living
 * ejector, or else explodes after a delay, and during feeler flow the block registers its rack
 * model with the node and empties the model's containers, ejectors and intakes so the pass can
 * refill them.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Blocks.AdvCannonComponents.Shell_Model;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AdvCannonAutoloader : AdvCannonComponent
{
	/// <summary>
	/// Built in ComponentStart, so it is null until then; the belt-fed subclass stores a different
	/// model type here.
	/// </summary>
	protected IShellRackModel ShellRackModel;

	/// <summary>
	/// Records whether the last tick found a next shell, so the load sound plays only on the change
	/// from none to one.
	/// </summary>
	private bool _loaded;

	public static ILocFile _locFile = Loc.GetFile("APS_Autoloader");

	/// <summary>
	/// Maximum shell length in metres, read in ItemSet and handed to the rack model, so ItemSet
	/// must run before ComponentStart builds the model.
	/// </summary>
	protected float LengthCapacity = 1f;

	public virtual ShellRackData ShellRackData
	{
		get;
		set;
	} = new ShellRackData(28u);


	protected override int ConnectionType => 5;

	public override void ItemSet()
	{
		base.ItemSet();
		LengthCapacity = item.Code.Variables.GetFloat("LengthCapacity");
	}

	public override void ComponentStart()
	{
		ShellRackModel = new ShellRackModel(ShellRackData, LengthCapacity, true);
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		// Checked before the availability flags, so a shell still loaded at death is ejected or
		// exploded before any clearing below.
		if (change.Killed)
		{
			WeveDiedSoExplodeOrEjectShells();
		}
		if (change.IsAvailableToConstruct)
		{
			// Loads at once so a shell can be ready without waiting for the first scheduled tick.
			ShellRackModel.LoadShellIfPossible();
			GetConstructable().SchedulerRestricted.RegisterForUpdate(UpdateLoadShells);
		}
		if (change.IsLostToConstructOrConstructLost)
		{
			// The update is unregistered alongside the clear so the scheduler no longer ticks this
			// rack once it is lost.
			ShellRackModel.ClearLoadedShell(true);
			GetConstructable().SchedulerRestricted.UnregisterForUpdate(UpdateLoadShells);
		}
	}

	public virtual void WeveDiedSoExplodeOrEjectShells()
	{
		// Only the non-client side acts, and nothing happens when no shell is loaded.
		if (Net.IsClient || ShellRackModel.LoadedShell == null)
		{
			return;
		}
		// The shell goes into a list before ClearLoadedShell removes it from the model, so the
		// eject or explosion call still has it.
		List<ShellModel> shellsTemp = new List<ShellModel>
			{
				ShellRackModel.LoadedShell
			};
		bool hasLivingEjector = ShellRackModel.Ejectors.Any((AdvAmmoEjector t) => t.IsAlive);
		// The flag passed is true only when no ejector is alive, which is the case where the shell
		// explodes instead of being ejected.
		ShellRackModel.ClearLoadedShell(!hasLivingEjector);
		if (hasLivingEjector)
		{
			AdvAmmoEjector advAmmoEjector = ShellRackModel.Ejectors.First((AdvAmmoEjector t) => t.IsAlive);
			ShellConstants.EjectShellList(shellsTemp, advAmmoEjector.WorldEjectionPoint, advAmmoEjector.WorldEjectionDirection, advAmmoEjector.Speed, MainConstruct.GunnerReward, GetConstructableOrSubConstructable());
			return;
		}
		// Position, rotation, damage credit and construct are captured now so the delayed
		// explosion uses values from the moment of death.
		Vector3i cachedLocalPosition = LocalPosition;
		Quaternion cachedGameWorldRotation = GameWorldRotation;
		// Credit goes to the construct's damager if it has one, otherwise to its gunner reward.
		IDamageLogger cachedGunnerReward = MainConstruct.GetDamager() ?? MainConstruct.GunnerReward;
		IAllConstructBlock cachedConstruct = GetConstructableOrSubConstructable();
		CoroutineLaunch.Invoke(delegate
		{
			ShellRackExplosions.ExplodeShellList(shellsTemp, cachedLocalPosition, cachedGameWorldRotation, cachedGunnerReward, cachedConstruct);
		}, ShellRackExplosions.GetADelay());
	}

	private void UpdateLoadShells(ITimeStep dt)
	{
		LoadSound();
		ShellRackModel.MoveShellsDownRack();
		// Loading waits while there is no cannon node or the construct has munitions waiting to be
		// loaded; shells still move down the rack either way.
		if (Node != null && !MainConstruct.MunitionsWaitingToBeLoaded)
		{
			ShellRackModel.LoadShellIfPossible();
		}
	}

	public override float GetContentMaterialCostForBlueprint()
	{
		// Blueprint cost counts only the loaded shell, and is 0 when the model or shell is
		// missing, as before ComponentStart.
		return ShellRackModel?.LoadedShell?.AmmoCost.GetMaterialCost() ?? 0f;
	}

	private void LoadSound()
	{
		// A sound request is made only on the first tick that finds a next shell; a tick that
		// finds none resets _loaded so the next arrival sounds again.
		if (ShellRackModel.GetNextShell(popIt: false) != null)
		{
			if (!_loaded)
			{
				SoundRequest soundRequest = item.Sounds.CreateSoundRequest(0, GameWorldPosition);
				if (soundRequest != null)
				{
					soundRequest.Priority = SoundPriority.Medium;
					soundRequest.MinDistance = 0.5f;
					soundRequest.Volume = 0.075f;
					soundRequest.Pitch = 1f;
					Pooler.GetPool<AdvSoundManager>().PlaySound(soundRequest);
				}
			}
			_loaded = true;
		}
		else
		{
			_loaded = false;
		}
	}

	protected override bool CheckAccessToFeeler(AdvCannonFeeler Feeler)
	{
		// Feelers from blocks that are not autoloaders pass; one autoloader next to another needs
		// a full-face connection.
		if (null == Feeler.propagatingBlock as AdvCannonAutoloader)
		{
			return true;
		}
		return CheckFullFace(Feeler);
	}

	public override void FeelerFlowDown(AdvCannonFeeler feeler)
	{
		// The model is added to the node and set as the feeler's last rack so blocks reached later
		// can attach to it, and its ejector and intake lists are emptied so this pass can refill
		// them.
		ShellRackModel.ClearPhysicalContainers();
		Node.ShellRacks.Add(ShellRackModel);
		feeler.lastShellRack = ShellRackModel;
		ShellRackModel.Ejectors.Clear();
		ShellRackModel.Intakes.Clear();
	}

	public override void InspectFeelerBeforeDirection(AdvCannonFeeler feeler, Vector3i localDirection, int index, int positionIndex)
	{
		feeler.lastShellRack = ShellRackModel;
		// Records the feeler's array direction as the autoloader direction while this rack is the
		// current one.
		feeler.autoloaderLocalDirection = feeler.ArrayDirection;
	}

	public override void CheckStatus(IStatusUpdate updater)
	{
		base.CheckStatus(updater);
		// Warns only in build mode, once linked, and only when the model is a ShellRackModel.
		if (!updater.IsBuildMode || !LinkedUp || !(ShellRackModel is ShellRackModel shellRackModel))
		{
			return;
		}
		int count = shellRackModel.Intakes.Count;
		// One intake per distinct clip direction plus one; e.g. clips on two sides need 3, and
		// having 2 or 4 both raise the warning.
		int intakesNeeded = shellRackModel.UniqueDirections() + 1;
		if (count != intakesNeeded)
		{
			updater.FlagWarning(this, _locFile.Format("Tip_IntakeWarning", "Loader needs {0} intakes for sustained fire, has {1}", intakesNeeded, count));
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		int size = 500;
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Autoloader", alert: true), _locFile.Get("SpecialDescription", "Loads shells from ammo clips and ammo intakes. Once loaded the shell is ready to fire from a (cool) barrel."));
		// Without a cannon node only the name and description are shown.
		if (Node == null)
		{
			return;
		}
		float materialCost = ShellRackModel.TotalShellMaterialCost();
		tip.Add(Position.Follows, new ProTipSegment_Text(size, _locFile.Format("Tip_ShellsLoaded", "<color=cyan>{0}/{1}</color> shells loaded (<<{2}>> materials)", ShellRackModel.ShellCount, ShellRackModel.ShellCapacity, materialCost.R1())));
		ShellRackModel shellRackModel = (ShellRackModel)ShellRackModel;
		int clipSides = shellRackModel.UniqueDirections();
		string clipSidesText = ((clipSides == 0) ? "" : _locFile.Format("String_ClipsOnSides", "(clips on {0} sides)", clipSides));
		// Load time is shown for the loaded shell or, if there is none, the next shell in the
		// rack.
		ShellModel shellModel = ShellRackModel.LoadedShell ?? ShellRackModel.PeekNextShell();
		// A pending reload is checked first, so the countdown shows even while a shell is loaded.
		if (!ShellRackModel.ReadyToLoad)
		{
			tip.Add(Position.Follows, new ProTipSegment_Text(size, _locFile.Format("Tip_NextReloadIn", "Next reload in: <<{0}s>>", ShellRackModel.NextLoadTime.TimeUntil.R0())));
		}
		else if (ShellRackModel.LoadedShell != null)
		{
			tip.Add(Position.Follows, new ProTipSegment_Text(size, _locFile.Get("Tip_ReadyToFire", "Shell loaded, ready to fire", alert: true)));
		}
		else
		{
			tip.Add(Position.Follows, new ProTipSegment_Text(size, _locFile.Get("Tip_ReadyToLoad", "Ready to load shell", alert: true)));
		}
		if (shellModel != null)
		{
			// Propellant reload time scaled by the rack's factor; e.g. 4 s at a factor of 0.5
			// shows 2.00.
			tip.Add(Position.Follows, new ProTipSegment_Text(size, _locFile.Format("Tip_LoadingTime", "Loading time: <<{0}s>>", (shellModel.Propellant.ReloadTime * ShellRackModel.LoadingTimeFactor).R2())));
		}
		// The clip-direction speed-up factor as a percentage; e.g. 0.75 shows 75, followed by the
		// clip-sides text when any sides have clips.
		tip.Add(Position.Follows, new ProTipSegment_Text(size, _locFile.Format("Tip_LoadingTimeModifier", "Shell load time reduced to: <<{0}%>> {1}", (100f * shellRackModel.MultipleDirectionsSpeedUpFactor()).R0(), clipSidesText)));
		// Destruction details are added only when a loaded shell has no living ejector, the same
		// case in which death explodes it.
		if (ShellRackModel != null && ShellRackModel.LoadedShell != null && (ShellRackModel.Ejectors.Count == 0 || !ShellRackModel.Ejectors.Any((AdvAmmoEjector t) => t.IsAlive)))
		{
			List<ShellModel> loadedShells = new List<ShellModel>
			{
				ShellRackModel.LoadedShell
			};
			ShellRackPhysicalContainer.AppendDestructionToolTip(tip, loadedShells, 400);
		}
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to a gauge increaser, cooler, connector or an APS firing piece.");
	}

	public override BlockTechInfo GetTechInfo()
	{
		// Reports LengthCapacity as read in ItemSet.
		return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_MaxLength", "Maximum shell length [m]"), LengthCapacity);
	}
}
