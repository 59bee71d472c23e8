// Replacement for the framework's NamedItem, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls.AdvStimulii
{
	public class NamedItem<T>
	{
	}
}
