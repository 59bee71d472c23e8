using System;
using SeltaVel.Core.UiSounds;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Ftd;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Elements;
using ToolTip = SeltaVel.Ui.Tips.ToolTip;

/// <summary>
/// Turns a force's play or pull permission into the button a force row shows for it: the button's
/// definition, the tip it shows (null where the definition has its own), what a press does to the
/// force and the sound it makes. A permission that needs no button (the other button serves the
/// force, or the game mode has no playing and pulling) displays nothing.
/// </summary>
public class PlayPullEmumsToGuiInfo
{
	public static ILocFile _locFile = Loc.GetFile("Game_FleetForceControlInterfaces_PlayPullEmumsToGuiInfo");

	public bool DisplayNothing;

	public UiDef UiDef;

	public ToolTip ToolTip;

	public Action<Force> fnOnPress = f => { };

	public Action fnSoundOnPress = () => { };

	private static PlayPullEmumsToGuiInfo Nothing()
	{
		return new PlayPullEmumsToGuiInfo { DisplayNothing = true };
	}

	private static PlayPullEmumsToGuiInfo Pressable(UiDef def, Action<Force> fnOnPress)
	{
		return new PlayPullEmumsToGuiInfo
		{
			UiDef = def,
			fnOnPress = fnOnPress,
			fnSoundOnPress = () => GUISoundManager.GetSingleton().PlayBeep()
		};
	}

	private static PlayPullEmumsToGuiInfo Refusal(UiDef def, ToolTip tip)
	{
		return new PlayPullEmumsToGuiInfo
		{
			UiDef = def,
			ToolTip = tip,
			fnSoundOnPress = () => GUISoundManager.GetSingleton().PlayFailure()
		};
	}

	public static PlayPullEmumsToGuiInfo Convert(enumForcePlayPermission permission)
	{
		switch (permission)
		{
			case enumForcePlayPermission.OK:
				return Pressable(FtdUiDefs.PLAY_FORCE, f => ForcePlayingAndPulling.PlayForce(f, PlayPullRequestSource.Player));
			case enumForcePlayPermission.canChangePriority:
				return Pressable(FtdUiDefs.INCREASE_PRIORITY, f => BattleOrchestratorSync.Instance.SpawnOrderChange(f, 0));
			case enumForcePlayPermission.notInBattle:
				return Refusal(FtdUiDefs.CANNOT_PLAY, new ToolTip(_locFile.Get("Tip_NotInBattle", "This force is not part of the battle, so it cannot be played until the battle is over"), 200f));
			case enumForcePlayPermission.alreadyWithdrawn:
				return Refusal(FtdUiDefs.CANNOT_PLAY, new ToolTip(_locFile.Get("Tip_AlreadyWithdrawn", "This force has been withdrawn from the battle and cannot be played again until the battle is over"), 200f));
			case enumForcePlayPermission.blockaded:
				return Refusal(FtdUiDefs.CANNOT_PLAY, new ToolTip(_locFile.Get("Tip_Blockaded", "This force's fleet is blockaded, so it cannot be played"), 200f));
			case enumForcePlayPermission.ItsABlueprint:
				return Refusal(FtdUiDefs.CANNOT_PLAY_DEAD_BLUEPRINT, null);
			case enumForcePlayPermission.ItsADrone:
				return Refusal(FtdUiDefs.CANNOT_PLAY_DRONE, null);
			default:
				// alreadyInPlay (the pull button serves it), wrongGameMode and Deleted.
				return Nothing();
		}
	}

	public static PlayPullEmumsToGuiInfo Convert(enumForcePullPermission permission)
	{
		switch (permission)
		{
			case enumForcePullPermission.OK:
				return Pressable(FtdUiDefs.PULL_FORCE, f => ForcePlayingAndPulling.PullForce(f, PlayPullRequestSource.Player));
			case enumForcePullPermission.withdraw:
				return Pressable(FtdUiDefs.WITHDRAW, f => ForcePlayingAndPulling.PullForce(f, PlayPullRequestSource.Player));
			case enumForcePullPermission.retreat:
				return Refusal(FtdUiDefs.RETREAT, null);
			case enumForcePullPermission.suppressed:
				return Refusal(FtdUiDefs.CANNOT_PULL_SUPRESSED, null);
			case enumForcePullPermission.currentlyScrapping:
				return Refusal(FtdUiDefs.CANNOT_PULL, new ToolTip(_locFile.Get("Tip_CurrentlyScrapping", "This force is being scrapped and cannot be pulled out of play"), 200f));
			case enumForcePullPermission.ItsADrone:
				return Refusal(FtdUiDefs.CANNOT_PULL, new ToolTip(_locFile.Get("Tip_ItsADrone", "This force cannot be pulled because it is a drone of a mothership- pull the mothership force instead"), 200f));
			default:
				// notInPlay (the play button serves it), wrongGameMode and Deleted.
				return Nothing();
		}
	}
}
