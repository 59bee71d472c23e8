/*
 * Single-block piston with one input port one cell behind along local z and one output port one
 * cell above. It keeps the base's empty CheckForAttachedPistons, so it forms no group.
 */
using SeltaVel.Core.Types;

public class SteamCrankPistonStandard : SteamCrankPiston
{
	protected override Vector3i[] InputPorts
	{
		get
		{
			return SteamCrankPistonStandard.Inputs;
		}
	}

	protected override Vector3i[] OutputPorts
	{
		get
		{
			return SteamCrankPistonStandard.Outputs;
		}
	}

	protected static Vector3i[] Inputs = new Vector3i[]
	{
		new Vector3i(0, 0, -1)
	};

	protected static Vector3i[] Outputs = new Vector3i[]
	{
		new Vector3i(0, 1, 0)
	};
}
