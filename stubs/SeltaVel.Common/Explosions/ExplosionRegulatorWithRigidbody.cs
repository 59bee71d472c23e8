// Replacement for the framework's ExplosionRegulatorWithRigidbody, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Explosions
{
	public class ExplosionRegulatorWithRigidbody
	{
	}
}
