/*
 * Runs batches of qualification test instances from one shared specification and summarises their
 * scores. BeginTests assigns vehicle positions and asks the nested slot manager for one instance
 * per requested test, each at a fixed offset. RunUpdate then advances the shared ProjectileManager
 * and every running instance on each tick. Finished instances stay in the list, so statistics
 * count completed runs. FullReset discards the specification, the list and the projectile manager
 * together.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Timing;
using SeltaVel.Game;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Modding;
using SeltaVel.Ui.Special.Benchmarkers;
using UnityEngine;


public class QualTestManager : I_GUI_TestManager
{
    private QualTest _testSpec = new QualTest();
    private List<QualTestInstance> _testsInProgress = new List<QualTestInstance>();
    public ProjectileManager ProjectileManager = new ProjectileManager();
    private TestPositionManager _positionManager = new TestPositionManager(4);

    /// <summary>
    /// Counts every instance started since the last reset, finished ones included.
    /// </summary>
    public int TestCount
    {
        get{ return _testsInProgress.Count;}
    }

    public I_GUI_QualTestSpec GetTestSpecificationGUIInterface()
    {
        return _testSpec;
    }

    public QualTestInstance GetTestInstance(int ii)
    {
        return _testsInProgress[ii];
    }

    public void RunUpdate()
    {
        ProjectileManager.RunUpdate();
        
        foreach (var q in _testsInProgress)
        {
            if (q.Running)
            {
                q.RunUpdate();
            }
        }
    }

    /// <summary>
    /// Returns true even when some requests got no free slot and so produced no instance.
    /// </summary>
    public bool BeginTests(int number)
    {
        _testSpec.GetVUTManagerGUIInterface().AssignPositions();
        
        for (int i = 0; i < number; ++i)
        {
            var test = _positionManager.GetPositionAndStartTest(_testSpec);
            if (test != null)
            {
                _testsInProgress.Add(test);
            }
        }
        return true;
    }

    /// <summary>
    /// Averages finished tests only, or all tests when incUnfinished is set; with nothing counted
    /// it returns 0 rather than dividing by zero.
    /// </summary>
    public float GetAverageScore(bool incUnfinished)
    {
        float total = 0;
        int count = 0;

        foreach (var q in _testsInProgress)
        {
            if (!q.Running || incUnfinished)
            {
                total += q.Score;
                ++count;
            }
        }

        if (count == 0) return 0;
        return total / count;

    }

    /// <summary>
    /// count starts at 1, so after n finished tests it holds n+1 and M2/(count-1) is M2/n, the
    /// population variance. Example with scores 2 and 4: the first pass gives mean 2 and M2 0, the
    /// second gives mean 3 and M2 2, so the variance is 1 and the result is 1.
    /// </summary>
    public float GetSTDScore()
    {
        
        // Initialize variables to store the count, mean, and M2
        double mean = 0;
        double M2 = 0;
        int count = 1;

        // Iterate over the numbers
        foreach (var q in _testsInProgress)
        {
	        if (!q.Running)
	        {
		        double x =  q.Score;

		        //Welford's online algorithm for running std
		        double delta = x - mean;
		        mean += delta / count;
		        M2 += delta * (x - mean);
		        ++count;
	        }
        }

        if (count == 1)
        {
	        return 0;
        }

        // Calculate the variance
        double variance = M2 / (count - 1);

        // Return the standard deviation
        return Mathf.Sqrt((float) variance);
    }
    
    public int GetCompletedTestCount()
    {
	    int count = 0;

        foreach (var q in _testsInProgress)
        {
	        if (!q.Running)
	        {
		        ++count;
	        }
        }

        return count;
    }
    
    public int GetRunningTestCount()
    {
	    int count = 0;

        foreach (var q in _testsInProgress)
        {
	        if (q.Running)
	        {
		        ++count;

	        }
        }
        return count;
    }

    public bool CanTestsBeLaunched(int number)
    {
        // Running tests plus the new ones must fit in the slot manager's four slots.
        return GetRunningTestCount()+number <= _positionManager.TestSlots;
    }

    public bool CanTestSpecBeEdited()
    {
	    return _testsInProgress.Count == 0;
    }
    
    /// <summary>
    /// The slot manager is kept. Its slots become reusable because every old instance is marked not
    /// Running before the list is dropped.
    /// </summary>
    public bool FullReset()
    {
	    foreach (var q in _testsInProgress)
	    {
		    if (q.Running)
		    {
			    q.Running = false;
		    }
	    }

	    _testSpec = new QualTest();
	    _testsInProgress = new List<QualTestInstance>();
	    ProjectileManager = new ProjectileManager();
	    return true;
    }

    /// <summary>
    /// Saves the blueprint only when exactly one vehicle is under test, and otherwise returns false
    /// without saving.
    /// </summary>
    public bool SaveTestResults()
    {
	    float score = GetAverageScore(false);
	    if (_testSpec.GetVUTManagerGUIInterface().VutCount ==1)
	    {
		    VUTSpec spec = _testSpec.GetVUTManagerGUIInterface().GetSpec(0);
		    spec.File.Save(spec.Blueprint);
		    return true;
	    }
	    else
	    {
		    return false;
	    }
    }





    /// <summary>
    /// A construct spawned by one of a running test's constructables is registered with that test,
    /// once for each index where the spawner matches.
    /// </summary>
    public void BlueprintSpawned(MainConstruct spawningC, MainConstruct spawnedC)
    {
        foreach (var t in _testsInProgress)
        {
            if (t.Running)
            {
                var f = t.VutManager.ConstructableCount;
                for (int i = 0; i < f; ++i)
                {
                    if (t.VutManager.GetConstructableTarget(i) == spawningC)
                    {
                        t.VutManager.NewSpawnFromAnExistingConstructable(spawnedC);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Slot i sits i*500 units along x, so four slots span offsets 0 to 1500. A slot is free when
    /// it is empty or its instance has stopped.
    /// </summary>
    class TestPositionManager
    {
        public int TestSlots { get; set; }
        private Vector3[] Offsets;
        private QualTestInstance[] Tests;
        public TestPositionManager(int testSlots)
        {
            TestSlots = testSlots;
            
            
            Offsets = new Vector3[testSlots];
            Tests = new QualTestInstance[testSlots];
            for (int i = 0; i < testSlots; ++i)
            {
                Offsets[i] = new Vector3(i*500,0,0);
            }
        }
        public QualTestInstance GetPositionAndStartTest(QualTest _testSpec)
        {
            for (int i = 0; i < TestSlots; ++i)
            {
                if (Tests[i] == null || !Tests[i].Running)
                {
                    var instance = new QualTestInstance(_testSpec,Offsets[i]);
                    Tests[i] = instance;
                    return instance;
                }
            }

            return null;
        }
    }


}
