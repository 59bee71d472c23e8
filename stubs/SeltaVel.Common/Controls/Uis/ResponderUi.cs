// Replacement for the framework's ResponderUi, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls.Uis
{
	public class ResponderUi
	{
	}
}
