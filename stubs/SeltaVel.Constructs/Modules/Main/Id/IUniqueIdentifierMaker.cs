// Replacement for the framework's IUniqueIdentifierMaker, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Constructs.Modules.Main.Id
{
	public interface IUniqueIdentifierMaker
	{
	}
}
