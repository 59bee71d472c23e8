/*
 * Tracks who owns a construct by checking at intervals for nearby players. It marks the construct
 * team protected when protectors exist or a friendly player is close. Otherwise, on a non-client
 * in game, it moves the construct's force to the team of the first nearby player. Once per second
 * it also pushes its team's faction fleet colours to the colour module again. Scheduling starts
 * before blocks initialise and stops in the main clean-up phase, and references are released in
 * the destroy phase.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Blocks.Ai.WeaponControl;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Scheduling;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Modding;
using UnityEngine;

[ConstructModule(typeof(IOwner), typeof(IOwnerRestricted))]
public class ConstructableOwner : MainConstructModule, IOwner, IOwnerRestricted, IRestrictedModuleInterface, IFullModuleInterface, IEventsSystem
{
	/// <summary>
	/// Does nothing when the faction is unknown or has no overridden fleet colours, so the
	/// palette's fleet slots stay as they are.
	/// </summary>
	public void SetFleetColors(ObjectId factionId)
	{
        FactionSpecificationFaction faction = FactionSpecifications.i.GetFaction(factionId);
        if (faction != null)
        {
            if (faction.OverridenFleetColors != null)
            {
                _construct.ColorsRestricted.SetFleetColors(faction.OverridenFleetColors);
            }
        }
	}

	private DelayedFunction<ITimeStep> _fn;
	
	public bool TeamProtected { get; private set; } = false;

	public override ulong UniqueSetId { get => 19140UL; }

	public List<object> TeamProtectors { get; private set; } = new List<object>();

	public DamageLog DamageLog { get; set; } = new DamageLog(0U);

	//Ctor
	public ConstructableOwner(MainConstruct C) : base(C)
	{
	}

	public override void LinkUpExternallyPriorToBlocksInitialising()
	{
		// Capture checks repeat with a period of 1 and a first-call period of 0.1, so the first
		// check comes soon after linking.
		this._fn = new DelayedFunction<ITimeStep>(new System.Action<ITimeStep>(this.CheckForCapturesByAvatars), 1f)
		{
			FirstCallPeriod = 0.1f
		};
		this._construct.Scheduler.StartRepeating(this._fn);
		this._construct.Scheduler.RegisterFor1PerSecond(new System.Action<ITimeStep>(this.ReapplyColors));
		this.SetEverythingUpForTeam();
	}

	protected override void CleanUp(CleanUpPhase phase)
	{
		if (phase == CleanUpPhase.Main)
		{
			this._construct.Scheduler.StopRepeating(this._fn);
			// A newly created delegate still unregisters the earlier one, because delegates to the
			// same method on the same instance compare equal.
			this._construct.Scheduler.UnregisterFor1PerSecond(new System.Action<ITimeStep>(this.ReapplyColors));
			return;
		}
		if (phase == CleanUpPhase.Destroy)
		{
			this.TeamProtectors.Clear();
			this.TeamProtectors = null;
			this._fn.CleanUp();
			this._fn = null;
		}
	}

	public float GetCrewScore()
	{
		return (float)this._construct.iBlockTypeStorage.MainframeStore.Count;
	}

	private ObjectId Team
	{
		get
		{
			return this._construct.GetTeam();
		}
	}

	/// <summary>
	/// TeamProtected is cleared on each run and set again only while protectors are registered or a
	/// friendly player is close; in that case no capture is attempted.
	/// </summary>
	private void CheckForCapturesByAvatars(ITimeStep dt)
	{
		if (this._construct.State == enumConstructableState.scrapping)
		{
			return;
		}
		this.TeamProtected = false;
		if (this.TeamProtectors.Count > 0 || (Constants.Get.IsInGame && this.IsFriendlyPlayerClose()))
		{
			this.TeamProtected = true;
			return;
		}
		if (Net.NotClient && Constants.Get.IsInGame)
		{
			this.CaptureByClosePlayer();
		}
	}

	private bool IsPlayerClose(PlayerSetupBase PS)
	{
		MainConstruct mainConstruct = StaticConstructablesManager.FindClosestConstructable(PS.transform.position);
		// A player counts as close when inside the construct's global bounds, or within 60 units
		// of its position while this construct is the one nearest to the player.
		return this._construct.AllBasicsRestricted.InBoundsGlobal(PS.transform.position) || (mainConstruct == this._construct && Vector3.Distance(this._construct.SafePosition, PS.transform.position) < 60f);
	}

	public void SetEverythingUpForTeam()
	{
		ConstructDamageLogger constructDamageLogger = this._construct.GetGunnerReward() as ConstructDamageLogger;
		constructDamageLogger.Setup(this.Team, this._construct.GetForce().ResourceStore);
		constructDamageLogger.DamageLogForConstruct = this.DamageLog;
		constructDamageLogger.EventsSystem = this._construct.EventsRestricted;
		this.SetFleetColors(this.Team);
	}

	private void ReapplyColors(ITimeStep dt)
	{
		this.SetFleetColors(this.Team);
	}

	private bool IsFriendlyPlayerClose()
	{
		foreach (PlayerSetupBase playerSetupBase in Objects.Instance.Players.Objects)
		{
			if (playerSetupBase && this.IsPlayerClose(playerSetupBase) && playerSetupBase.team == this.Team)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Any player found here is not on this team, because a close friendly player would have ended
	/// the check earlier. The defeat event fires before the team change, and only the first close
	/// player captures.
	/// </summary>
	private void CaptureByClosePlayer()
	{
		foreach (PlayerSetupBase playerSetupBase in Objects.Instance.Players.Objects)
		{
			if (playerSetupBase && this.IsPlayerClose(playerSetupBase))
			{
				new GameEvents().__UnitDefeated(this._construct.GetForce());
				FleetForceChangeSync.Instance.ChangeForceTeam(this._construct.GetForce(), playerSetupBase.team, true);
				break;
			}
		}
	}
}
