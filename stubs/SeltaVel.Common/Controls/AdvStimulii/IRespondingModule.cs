// Replacement for the framework's IRespondingModule, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls.AdvStimulii
{
	public interface IRespondingModule
	{
	}
}
