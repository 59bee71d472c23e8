// Replacement for the framework's IJetBalancingRestricted, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls.Thrusters
{
	public interface IJetBalancingRestricted
	{
	}
}
