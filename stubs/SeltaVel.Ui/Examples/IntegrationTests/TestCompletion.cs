// Replacement for the framework's TestCompletion, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Examples.IntegrationTests
{
	public enum TestCompletion
	{
		NotFinished,
		Passed,
		Failed
	}
}
