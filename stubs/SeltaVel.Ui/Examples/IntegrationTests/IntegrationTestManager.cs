// Replacement for the framework's IntegrationTestManager, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Examples.IntegrationTests
{
	/// <summary>Runs an integration test and keeps how it went; the peers of a multiplayer test move it on and end it.</summary>
	public class IntegrationTestManager
	{
		public RunData CurrentRun { get; private set; }

		public bool CurrentlyRunning
		{
			get { return CurrentRun != null && CurrentRun.Result == TestCompletion.NotFinished; }
		}

		/// <summary>Starts a run of the test: a test type with a public Run method is made and run; an exception fails it.</summary>
		public void Start(Type testType, int step = 0)
		{
			CurrentRun = new RunData(testType) { Step = step };
			if (testType == null)
			{
				End("No test given");
				return;
			}
			System.Reflection.MethodInfo run = testType.GetMethod("Run", Type.EmptyTypes);
			if (run == null)
			{
				return;
			}
			try
			{
				run.Invoke(run.IsStatic ? null : Activator.CreateInstance(testType), null);
				End("");
			}
			catch (Exception e)
			{
				End(e.InnerException != null ? e.InnerException.Message : e.Message);
			}
		}

		private void End(string failText)
		{
			if (CurrentRun == null)
			{
				return;
			}
			CurrentRun.FailText = failText ?? "";
			CurrentRun.Result = string.IsNullOrEmpty(failText) ? TestCompletion.Passed : TestCompletion.Failed;
		}

		public void ClientSaysEndTest(string failText)
		{
			End(failText);
		}

		public void ServerSaysEndTest(string failText)
		{
			End(failText);
		}

		public void ClientSaysMoveOn(int stepJustCompleted)
		{
			if (CurrentRun != null)
			{
				CurrentRun.Step = stepJustCompleted + 1;
			}
		}

		public void ServerSaysMoveOn(int stepJustCompleted)
		{
			if (CurrentRun != null)
			{
				CurrentRun.Step = stepJustCompleted + 1;
			}
		}

		public void ServerSendsData(int dataId, byte[] data)
		{
			if (CurrentRun != null)
			{
				CurrentRun.Data[dataId] = data;
			}
		}
	}
}
