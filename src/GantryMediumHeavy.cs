/*
 * Medium gantry with connection type 3 and its own M-size container. Its two vector setters take
 * the module types of slots 0 and 1, and then the first two parameter values of each of those
 * slots.
 */
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Missiles.Components;
using UnityEngine;

public class GantryMediumHeavy : GantryAbstract
{
	protected override int ConnectionType
	{
		get
		{
			return 3;
		}
	}

    public override ComponentContainer Components { get; } = new ComponentContainer(90, MissileSize.M);

    public override void SetParameters1(Vector4 v)
	{

		// Module types are applied only when the container has slots and both x and y are
		// non-zero. The container is then marked loaded, so a later extra-info Load does not
		// overwrite these types.
		if (Components.Count != 0 && v.x != 0 && v.y != 0)
		{

			Components.ComponentParameters0.ModuleType.Us = (int)v.x;
			Components.ComponentParameters1.ModuleType.Us = (int)v.y;

			Components.WasLoaded = true;
		}
	}

	public override void SetParameters2(Vector4 v)
	{
		// x and y go to parameters 0 and 1 of slot 0, and z and w to those of slot 1. Each write
		// is skipped when the component has too few parameters; slots 0 and 1 must already hold
		// components.
		if (Components[0].parameters.Count > 0)
		{
			Components[0].SetParameterValue(0, v.x);
		}

		if (Components[0].parameters.Count > 1)
		{
			Components[0].SetParameterValue(1, v.y);
		}

		if (Components[1].parameters.Count > 0)
		{
			Components[1].SetParameterValue(0, v.z);
		}

		if (Components[1].parameters.Count > 1)
		{
			Components[1].SetParameterValue(1, v.w);
		}
	}
}
