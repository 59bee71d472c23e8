/*
 * A block whose carried vane model is turned each step to look opposite the world wind vector, so
 * it faces into the wind.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets.World;

public class WeatherVane : Block
{
	public override void BlockStart ()
	{
		base.BlockStart ();

		ICarriedObjectReference vane = CarryThisWithUs (0, LevelOfDetail.EXPLETIVE);
		vane.Callback = UpdateVane;
	}

	private void UpdateVane (ICarriedObjectReference vane, ITimeStep dt)
	{
		vane.SetRotation (UnityEngine.Quaternion.LookRotation (-WorldSpecification.i.Physics.WindDirectionAndMagnitude));
	}
}
