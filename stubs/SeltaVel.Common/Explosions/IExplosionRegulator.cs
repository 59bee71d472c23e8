// Replacement for the framework's IExplosionRegulator, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Explosions
{
	public interface IExplosionRegulator
	{
	}
}
