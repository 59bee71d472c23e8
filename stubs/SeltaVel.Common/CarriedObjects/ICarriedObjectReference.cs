// Replacement for the framework's ICarriedObjectReference, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.CarriedObjects
{
	public interface ICarriedObjectReference
	{
	}
}
