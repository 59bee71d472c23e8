using System;

/// <summary>
/// Serializable, so order of members must hold.
/// </summary>
[Serializable]
public enum enumPropulsionDriveModes
{
	main,//mostly used for space, where main thrusters need to work without air
	thruster,
	thrusterreverse,
	roll,
	rollreverse
}
