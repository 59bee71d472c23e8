/*
 * Task kinds; UNKNOWN is 0, the default value.
 */
using System;

[Serializable]
public enum enumTasks
{
	UNKNOWN,
	control,
	useweapon,
	repair,
	guard,
	engageintruder
}
