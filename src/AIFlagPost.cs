/*
 * A block that spawns a flag object in game and keeps it tied to its construct. StateChanged adds
 * the post to the construct's flag-post store and its once-per-second team refresh when the block
 * becomes available. It removes both when the block is lost. UpdateAllArt walks every construct's
 * store to refresh each post.
 */
using System;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Serialisation;

 
public class AIFlagPost : Block
{
	public Flag flag;
	public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("AI_FlagPost");
	private void CreateFlag()
	{
		// The flag starts at the block's world position and rotation. It is then tied to this
		// block and added to the construct's carried objects with the block's local position and
		// rotation.
		flag = ((Component)R_Blocks.Flag.InstantiateACopy(this.GameWorldPosition, this.GameWorldRotation, Vector3.zero, Quaternion.identity)).GetComponent<Flag>();
		this.flag.SetConstruct(this);
		this.GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, flag.gameObject, this.LocalPosition, this.LocalRotation));
	}

	public override void BlockStart()
	{
		// Outside the game no flag is created, so flag stays null.
		if (Get.IsInGame)
		{
			this.CreateFlag();
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			this.MainConstruct.iBlockTypeStorage.AIFlagPostStore.Add(this);
			this.UpdateArt();
			// Once a second the flag's team is set to this block's team, so a team change reaches
			// the flag within about a second.
			this.MainConstruct.SchedulerRestricted.RegisterFor1PerSecond(new Action<ITimeStep>(this.UpdateFlagTeam));
			return;
		}
		if (change.IsLostToConstructOrConstructLost)
		{
			this.MainConstruct.iBlockTypeStorage.AIFlagPostStore.Remove(this);
			this.MainConstruct.SchedulerRestricted.UnregisterFor1PerSecond(new Action<ITimeStep>(this.UpdateFlagTeam));
		}
	}

	private void UpdateFlagTeam(ITimeStep obj)
	{
		// The null check covers posts whose flag was never created because they were not started
		// in game.
		this.flag?.ChangeTeam(this.GetTeam());
	}

	private void UpdateArt()
	{
		Callbacks.DispatchToMainThread(this.flag);
	}

	public static void UpdateAllArt()
	{
		// Refreshes every flag post on every construct, reached through each construct's flag-post
		// store.
		foreach (MainConstruct mainConstruct in StaticConstructablesManager.constructables)
		{
			foreach (AIFlagPost aiflagPost in mainConstruct.iBlockTypeStorage.AIFlagPostStore.Blocks)
			{
				aiflagPost.UpdateArt();
			}
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.SpecialName, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Flag post"), _locFile.Get("SpecialDescription", "Displays the flag of the faction that owns the construct.  Open the Z menu to find where you edit flags.")));
	}
}
