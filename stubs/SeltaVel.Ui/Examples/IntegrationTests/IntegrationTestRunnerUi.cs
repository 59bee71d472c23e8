// Replacement for the framework's IntegrationTestRunnerUi, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.Ui.Examples.IntegrationTests
{
	/// <summary>A console GUI that shows the integration test in progress.</summary>
	public class IntegrationTestRunnerUi : ConsoleUi<Runner>
	{
		public IntegrationTestRunnerUi(Runner focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, "Integration test", WindowSizing.GetCentralSmall());
			window.Screen.CreateStandardSegment().AddInterpretter(SubjectiveDisplay<Runner>.Quick(_focus, M.m<Runner>(r => r.TestManager.CurrentRun == null ? "" : r.TestManager.CurrentRun.TestType + ": " + r.TestManager.CurrentRun.Result + " (step " + r.TestManager.CurrentRun.Step + ") " + r.TestManager.CurrentRun.FailText)));
			return window;
		}
	}
}
