/*
 * Records whether a test, identified by its Type, passed; Json.NET is pointed at the empty
 * constructor and fills both properties through their setters.
 */
using System;
using Newtonsoft.Json;

namespace SeltaVel.Boot.OutputLogs
{
	public class GameOutput_IntegrationTest : AbstractGameOutput
	{
		[JsonConstructor]
		public GameOutput_IntegrationTest()
		{
		}
		public GameOutput_IntegrationTest(Type type, bool passed)
		{
			this.Passed = passed;
			this.TestType = type;
		}
		public bool Passed { get; set; }
		public Type TestType { get; set; }
	}
}
