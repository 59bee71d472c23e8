/*
 * Moves the construct's force onto the team its own team likes least, then moves it back.
 * ChangeTeam records the original team in CachedTeam before switching, then either schedules
 * RevertTeam after a delay or leaves the record for DoTheRevertNow. StateChanged calls
 * DoTheRevertNow when the block is lost, and Unlatch calls it too. Only non-client machines switch
 * or revert, and a CachedTeam of NoLinkage means there is nothing to undo.
 */
using System.Collections;
using SeltaVel.Blocks;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Localisation;


public class EnemySimulator : AIComponent
{
	protected override int ConnectionType
	{
		get
		{
			return 3;
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(EnemySimulator._locFile.Get("TechInfo_AvatarHasVacated", "If you manually activate the enemy simulator the vehicle itself may not change to the enemy team until your avatar has vacated the vehicle", true));
	}

	public void ChangeTeam(float f)
	{
		// Unlinked blocks and clients do nothing.
		if (!this.LinkedUp || !Net.NotClient)
		{
			return;
		}
		this.CachedTeam = this.GetTeam();
		ObjectId leastFavouriteTeam = InstanceSpecification.i.Factions.Relationships.GetLeastFavouriteTeam(this.CachedTeam);
		// When the least favourite team is the current team there is no enemy to join, so the
		// cache is cleared and nothing is scheduled.
		if (leastFavouriteTeam != this.CachedTeam)
		{
			FleetForceChangeSync.Instance.ChangeForceTeam(this.MainConstruct.GetForce(), leastFavouriteTeam, false);
			// A positive f is the delay in seconds before reverting; with zero or less the switch
			// stays until DoTheRevertNow is called by a loss or an unlatch.
			if (f > 0f)
			{
				CoroutineLaunch.StartThisCoroutine(this.RevertTeam(f));
				return;
			}
		}
		else
		{
			this.CachedTeam = ObjectId.NoLinkage;
		}
	}

	public IEnumerator RevertTeam(float delay)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		this.DoTheRevertNow();
		yield break;
	}

	public void DoTheRevertNow()
	{
		if (this.CachedTeam == ObjectId.NoLinkage || !Net.NotClient)
		{
			return;
		}
		ObjectId team = this.GetTeam();
		// Changes the team back only if it differs, and always clears the cache afterwards, so a
		// later call, such as the coroutine firing after the block was lost, does nothing.
		if (this.CachedTeam != team)
		{
			FleetForceChangeSync.Instance.ChangeForceTeam(this.MainConstruct.GetForce(), this.CachedTeam, false);
		}
		this.CachedTeam = ObjectId.NoLinkage;
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			this.MainConstruct.iBlockTypeStorage.EnemySimulatorStore.Add(this);
		}
		if (change.IsLostToConstructOrConstructLost)
		{
			this.MainConstruct.iBlockTypeStorage.EnemySimulatorStore.Remove(this);
			this.DoTheRevertNow();
		}
	}

	public override void Unlatch()
	{
		this.DoTheRevertNow();
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(EnemySimulator._locFile.Get("SpecialName", "Enemy simulator", true), EnemySimulator._locFile.Get("SpecialDescription", "Changes the vehicles AI mainframes team to an enemy team. Not usable by the clients in a multiplayer game.", true)));
		tip.SetSpecial(UniqueTipType.Interaction, new ProTipSegment_TextAdjustableRight(500, EnemySimulator._locFile.Get("Tip_PressQToSetup", "Press <<Q>> to setup the Enemy Simulator", true)));
	}

	public override void Secondary(Transform T)
	{
		new EnemySimulatorUi(this).ActivateGui(GuiActivateType.Smart);
	}

	public EnemySimData Data { get; set; } = new EnemySimData(0U);

	/// <summary>
	/// Holds the team to restore; NoLinkage while no switch is pending.
	/// </summary>
	public ObjectId CachedTeam { get; private set; } = ObjectId.NoLinkage;

	static EnemySimulator()
	{
		EnemySimulator._locFile = Loc.GetFile("AI_EnemySimulator");
	}

	public static ILocFile _locFile;
}
