/*
 * Oil-to-fuel pipe block that uses connection type 0.
 */
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Core.Types;
using SeltaVel.Modding.Types;

public class OilToFuelPipe : OilToFuelComponent
{
	protected override int ConnectionType
	{
		get { return 0; }
	}
}
