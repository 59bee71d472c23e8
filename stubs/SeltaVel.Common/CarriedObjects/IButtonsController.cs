// Replacement for the framework's IButtonsController, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.CarriedObjects
{
	public interface IButtonsController
	{
	}
}
