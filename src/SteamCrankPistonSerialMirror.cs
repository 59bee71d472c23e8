/*
 * Mirrored serial piston: IsMirror flips which side links as the feeder, so its side ports swap,
 * with input on +x and the side output on −x.
 */
using SeltaVel.Core.Types;

public class SteamCrankPistonSerialMirror : SteamCrankPistonSerial
{
	protected override bool IsMirror
	{
		get
		{
			return true;
		}
	}

	protected override Vector3i[] InputPorts { get; } = new Vector3i[]
	{
		new Vector3i(2, 0, 0)
	};

    protected override Vector3i[] OutputPorts {get;} = new Vector3i[]
	{
		new Vector3i(0, 0, -2),
		new Vector3i(-2, 0, 0)
	};
}
