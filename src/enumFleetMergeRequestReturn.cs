/*
 * Results of a fleet merge request: OK, or the reason it was refused.
 */
using System;

[Serializable]
public enum enumFleetMergeRequestReturn
{
	OK,
	TooDistant,
	MixedMovementTypes,
	AllreadyMerged,
	GameStateStoppingIt
}
