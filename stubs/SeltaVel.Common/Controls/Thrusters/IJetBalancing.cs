// Replacement for the framework's IJetBalancing, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls.Thrusters
{
	public interface IJetBalancing
	{
	}
}
