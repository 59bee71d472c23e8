using System;

/// <summary>
/// OK is zero; any other value is a reason play is refused.
/// </summary>
[Serializable]
public enum enumForcePlayPermission
{
	OK,
	notInBattle,
	alreadyInPlay,
	wrongGameMode,
	canChangePriority,//take an option off the list of problems with forces not going into play to allow the gui to send proper feedback
	alreadyWithdrawn,
	blockaded,
    ItsABlueprint,
    ItsADrone,
    Deleted
}
