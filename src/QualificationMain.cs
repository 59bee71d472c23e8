/*
 * Unity component that owns the qualification test manager, connects it to the GUI on Awake and
 * advances it on every physics step. It can also test every faction design automatically. A
 * coroutine loads each blueprint in turn and launches four tests on it, stopping any test whose
 * target drops below 40% alive blocks. When all have stopped, it saves the blueprint, resets the
 * manager and stops a benchmark.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Timing;
using SeltaVel.FromTheDepths.Game.UserInterfaces.Qualification;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using UnityEngine;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Ui.Special.Benchmarkers;

public class QualificationMain : MonoBehaviour
{

	public static QualificationMain i;

	public QualificationGUI Gui {get;private set;}
	
	public QualTestManager TestManager { get; set; }
	

	
	private void Awake()
	{
		// The static instance is set before the GUI is set up, so anything reached through Setup
		// can already use it.
		i = this;
		Gui = QualificationGUI.Instance;
		TestManager = new QualTestManager();
		Gui.Setup(TestManager);
	}

	/// <summary>
	/// The enum's underlying integer is used directly as the altitude, and UnderWater's value is
	/// negated.
	/// </summary>
	public static float enumTestSpawnAltitdeToAltitude(enumTestSpawnAltitde e)
	{
		return (float)((e == enumTestSpawnAltitde.UnderWater ? -1 : 1 )*(int)e);
	}



	public void FixedUpdate()
	{
		TestManager.RunUpdate();
	}

	public void AutoTestAll()
	{
		CoroutineLaunch.StartThisCoroutine(TestAll());
	}

	/// <summary>
	/// The loop yields once per frame and has no exit of its own; ii moves to the next blueprint
	/// each time a batch starts.
	/// </summary>
	public IEnumerator TestAll()
	{
		List<BlueprintFile> blueprints = new List<BlueprintFile>();

		foreach (FactionSpecificationFaction faction in FactionSpecifications.i.Factions)
		{
			foreach (WorldSpecificationFactionDesign design in faction.Designs.Designs)
			{
				blueprints.Add(design.GetBlueprintFile(true));
			}
		}
		int ii = 0;
		const int testCount = 4;
		float startTime = 0;
		BlueprintFile file = null;
		Blueprint blueprint = null;
		
		while (true)
		{

			int running = TestManager.GetRunningTestCount();
			// A new blueprint starts only after every test from the previous one has stopped. The
			// earlier FullReset leaves an empty specification, so AddVUT here begins from nothing.
			if (running == 0)
			{
				
				 file = blueprints[ii];
				 blueprint = file.Load(true);
				TestManager.GetTestSpecificationGUIInterface().GetVUTManagerGUIInterface().AddVUT(new VUTSpec()
				{
					Blueprint = blueprint,
					File = file,
					SpawnAltitude = enumTestSpawnAltitde.LowAir
				} );
				TestManager.GetTestSpecificationGUIInterface().SetTestType(enumQualTestType.DamageAndAccuracyUnderFire);
				TestManager.BeginTests(testCount);
				Benchmarker.GetSingleton().StartBenchmark();
				ii++;
				startTime = Time.time;
			}
			else
			{
				// This assumes instances 0 to 3 exist from BeginTests(testCount). Already stopped
				// tests are checked again, which only sets Running to false once more.
				for(int iTest = 0; iTest < testCount; iTest++)
				{
					QualTestInstance test = TestManager.GetTestInstance(iTest);

					MainConstruct C = test.VutManager.GetTargetConstructable(0);

					// A test ends once less than 40% of its target's blocks, sub-constructables
					// included, are still alive.
					if (C.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables() < 0.4f)
					{
						test.Running = false;
					}
					
					
					

				}
				
				running = TestManager.GetRunningTestCount();
				if (running == 0)
				{
					float score = TestManager.GetAverageScore(true);
					file.Save(blueprint);
					TestManager.FullReset();
					float FPS =  Benchmarker.GetSingleton().StopBenchmark();
				}
			}
			

			yield return null;
		}
	}
}
