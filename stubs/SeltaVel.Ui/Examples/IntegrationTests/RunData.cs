// Replacement for the framework's RunData, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Examples.IntegrationTests
{
	/// <summary>One run of an integration test: which test, how far it got and how it ended.</summary>
	public class RunData
	{
		public readonly Type TestType;

		public TestCompletion Result = TestCompletion.NotFinished;

		public string FailText = "";

		public int Step;

		public readonly Dictionary<int, byte[]> Data = new Dictionary<int, byte[]>();

		public RunData(Type testType)
		{
			TestType = testType;
		}
	}
}
