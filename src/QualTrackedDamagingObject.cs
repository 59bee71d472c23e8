/*
 * Tracks one damaging object's closest approach to each test unit. It reports that distance once
 * per unit, either when the object moves away or when forced on its death.
 */
using UnityEngine;

public class QualTrackedDamagingObject
{
	public I_QualificationTrackedDamagingObject iObject { get; set; }
	public float[] closestDistances;
	public bool[] reportedToTestUnit;
	public float[] damageEstimates;
	int iteration;

	private int _testUnitCount;

	public QualTrackedDamagingObject(I_QualificationTrackedDamagingObject iObject, int testUnitCount)
	{
		this.iObject = iObject;
		// Captures the lifecycle iteration at creation, so IsAlive checks against this same
		// iteration.
		this.iteration = iObject.LifeCycleTracker.GetIteration();
		_testUnitCount = testUnitCount;
		closestDistances = new float[testUnitCount];
		damageEstimates = new float[testUnitCount];
		for (int i = 0; i < testUnitCount; i++)
		{
			// Large starting value, so the first measured distance below it becomes the minimum.
			closestDistances[i] = 10000000;
		}

		reportedToTestUnit = new bool[testUnitCount];
	}

	public bool Check(int testUnitIndex, TestUnit testUnit)
	{
		if (testUnitIndex < _testUnitCount)
		{
			if (!reportedToTestUnit[testUnitIndex])
			{
				float distance = Vector3.Distance(iObject.Position, testUnit.Position);
				if (distance < closestDistances[testUnitIndex])
				{
					closestDistances[testUnitIndex] = distance;
				}

				// Reports once the object is more than twice its closest distance away, for
				// example beyond 20 after a closest approach of 10. The flag prevents a second
				// report to the same unit.
				if (distance > 2 * closestDistances[testUnitIndex])
				{
					reportedToTestUnit[testUnitIndex] = true;
					return testUnit.ProjectileCameThisClose(closestDistances[testUnitIndex], damageEstimates[testUnitIndex]);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Reports the closest distance for a unit not yet reported, whatever the object's current
	/// position.
	/// </summary>
	public bool ForceSendOnDeath(int testUnitIndex, TestUnit testUnit)
	{
		if (testUnitIndex < _testUnitCount)
		{
			if (!reportedToTestUnit[testUnitIndex])
			{
				return testUnit.ProjectileCameThisClose(closestDistances[testUnitIndex], damageEstimates[testUnitIndex]);
			}
			return false;
		}
		return false;
	}

	public bool IsAlive()
	{
		return iObject.LifeCycleTracker.IsAliveOnThisIteration(iteration);
	}
}
