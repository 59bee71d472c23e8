// Replacement for the framework's IUniqueIdentifierMakerRestricted, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Constructs.Modules.Main.Id
{
	public interface IUniqueIdentifierMakerRestricted
	{
	}
}
