/*
 * Target prioritisation setting: off or full, with off as 0.
 */
using System;

[Serializable]
public enum enumTargetPrioritisation
{
	off,
	full
}
