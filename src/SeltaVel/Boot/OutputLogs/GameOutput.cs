/*
 * Collects everything a game run reports back. FindIntTestResult returns the first matching
 * integration test's Passed flag, and false when there is none, so a missing result reads as a
 * failure.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SeltaVel.Boot.OutputLogs
{
	public class GameOutput
	{
		public List<IGameOutput> Outputs = new List<IGameOutput>();
		public bool FindIntTestResult(Type type)
		{
			foreach (IGameOutput gameOutput in this.Outputs)
			{
				GameOutput_IntegrationTest gameOutput_IntegrationTest = gameOutput as GameOutput_IntegrationTest;
				if (gameOutput_IntegrationTest != null && gameOutput_IntegrationTest.TestType == type)
				{
					return gameOutput_IntegrationTest.Passed;
				}
			}
			return false;
		}
	}
}
