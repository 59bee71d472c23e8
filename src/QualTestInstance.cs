/*
 * Runs one qualification test. The constructor spawns vehicles under test and test units from a
 * spec at an offset. While running, RunUpdate exchanges targets between the two managers each
 * tick, and scores reported through AddScore accumulate. Setting Running to false stamps the end
 * time and destroys everything spawned.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using UnityEngine;

public class QualTestInstance : I_QualTestScore
{
	public VUTManagerInstance VutManager = new VUTManagerInstance();
	public TestUnitManagerInstance TestUnitManager = new TestUnitManagerInstance();

	private bool _running = false;
	public bool Running
	{
		get { return _running; }
		set
		{
			_running = value;
			if (!_running)
			{
				// EndTime stays 0 until the test stops, which is how RunTime tells a live test
				// from a finished one.
				EndTime = Time.time;
				CleanUpTestWhenFinished();
			}
		}
	}

	public float StartTime
	{
		get;
		private set;
	}

	public float EndTime
	{
		get;
		private set;
	}

	public float RunTime
	{
		// Example: started at 30 and still running at 45 gives 15; stopped at 50, it stays at 20.
		get { return EndTime == 0 ? Time.time - StartTime : EndTime - StartTime; }
	}

	public float Score
	{
		get;
		private set;
	}

	public List<QualScore> ScoreObjects = new List<QualScore>();

	public void AddScore(QualScore scoreObject)
	{
		ScoreObjects.Add(scoreObject);
		Score += scoreObject.Score;
	}

	public QualTestInstance(QualTest spec, Vector3 offset)
	{
        Running = true;
		StartTime = Time.time;
		VutManager.Offset = offset;
		TestUnitManager.Offset = offset;

		int i = 0;
		int iMax = 0;

		iMax = spec.GetVUTManagerGUIInterface().VutCount;
		for (i = 0; i < iMax; i++)
		{
			VutManager.AddVUT(spec.GetVUTManagerGUIInterface().GetSpec(i));
		}

		iMax = spec.GetTestUnitManagerGUIInterface().TestUnitCount;
		for (i = 0; i < iMax; i++)
		{
            TestUnitManager.AddTestUnit(spec.GetTestUnitManagerGUIInterface().GetTestUnitSpec(i), this);
		}
	}

	private void CleanUpTestWhenFinished()
	{
		VutManager.CleanUpTestWhenFinished();
        TestUnitManager.CleanUpTestWhenFinished();
	}

	public void RunUpdate()
	{
		if (Running)
		{
			// Both directions are refreshed before the test units update, so they act on current
			// targets.
			VutManager.ProvideTargetInfo(TestUnitManager);
            TestUnitManager.ProvideTargetInfo(VutManager);
            TestUnitManager.RunUpdate();
		}
	}

	public string GetLatestScores(int number)
	{
		int numScoreObjects = ScoreObjects.Count;

		// Shows the last number+1 entries: with 10 scores and number 3 it shows indices 6 to 9.
		// Colours alternate by absolute index, not by position in the output.
		int startIndex = Mathf.Max(0, numScoreObjects - 1 - number);
		int endIndex = numScoreObjects - 1;

		string scoreString = "";
		for (int index = startIndex; index <= endIndex; index++)
		{
			if (index % 2 == 0)
			{
				scoreString += "<color=cyan>" + ScoreObjects[index].Description + "</color>";
			}
			else
			{
				scoreString += "<color=green>" + ScoreObjects[index].Description + "</color>";
			}

			if (index < endIndex)
				scoreString += "\n";
		}
		return scoreString;
	}
}
