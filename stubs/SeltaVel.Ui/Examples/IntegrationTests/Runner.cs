// Replacement for the framework's Runner, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Examples.IntegrationTests
{
	/// <summary>Runs integration tests for a user; the manager of the test in progress is shared with the network messages.</summary>
	public class Runner
	{
		public static IntegrationTestManager _testManager = new IntegrationTestManager();

		public readonly string UserId;

		public readonly string CreatorName;

		public Runner(string userId, string creatorName)
		{
			UserId = userId;
			CreatorName = creatorName;
		}

		public IntegrationTestManager TestManager
		{
			get { return _testManager; }
		}

		public void RunTest(Type testType)
		{
			_testManager.Start(testType);
		}

		/// <summary>Starts the named test at a step, as a peer asked.</summary>
		public void CallToKickOffTest(string testName, int step)
		{
			Type testType = null;
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				testType = assembly.GetType(testName, false);
				if (testType != null)
				{
					break;
				}
			}
			_testManager.Start(testType, step);
		}
	}
}
