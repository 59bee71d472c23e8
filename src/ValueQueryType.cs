/*
 * Bit flags for value queries. None is 0, and the combined members are ORs of the single bits.
 */
using System;

[Flags]
public enum ValueQueryType
{
	None = 0,
	IncludeContents = 1,
	AliveOnly = 2,
	IncludeSubObjects = 4,
	IncludeDrones = 8,
	/// <summary>
	/// 0xC is IncludeSubObjects 4 | IncludeDrones 8, which is 12.
	/// </summary>
	SubsAndDrones = 0xC,
	/// <summary>
	/// 0xE adds AliveOnly to that: 2 | 4 | 8 = 14.
	/// </summary>
	AliveSubsAndDrones = 0xE,
	/// <summary>
	/// 6 is AliveOnly 2 | IncludeSubObjects 4, without drones.
	/// </summary>
	AliveSub = 6,
	ResourcesSpentToRepair = 16
}
