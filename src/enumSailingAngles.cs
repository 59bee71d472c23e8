using System;

/// <summary>
/// Ordered from downwind to upwind.
/// </summary>
[Serializable]
public enum enumSailingAngles//this is of the sail to the wind direction, where the wide side is measured from the wind
{
	run,//directly downwind
	broadReach,
	reach,
	beat//directly upwind
}
