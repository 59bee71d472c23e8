/*
 * Force states: out of play, in play, blueprint or dead.
 */
using System;

[Serializable]
public enum enumForceState{
	OutOfPlay,
	InPlay,
	Blueprint,
	Dead
}
