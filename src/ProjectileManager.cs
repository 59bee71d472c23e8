/*
 * Holds the test units and tracked damaging objects of a qualification run and measures how close
 * shots come to each unit. An instantaneous beam is checked at once against every unit with a grid
 * cast through all constructs and terrain. Tracked objects are polled on each RunUpdate, and a
 * beep plays whenever a check reports for a unit. Removed units are nulled rather than taken out
 * of the list, so each unit keeps its index j for the tracked objects.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using UnityEngine;

public class ProjectileManager
{
	private GridCasting _ourCaster;

	public List<TestUnit> TestUnits = new List<TestUnit>();
	public List<QualTrackedDamagingObject> TrackedObjects = new List<QualTrackedDamagingObject>();

	/// <summary>
	/// One cast result shared by every beam check; each use runs Setup then FinishedWithForNow
	/// before the next.
	/// </summary>
	private GridCastReturn _ourReturn = new GridCastReturn();
	
	public ProjectileManager()
	{
		_ourCaster = new GridCasting(_ourReturn);
	}


	public void NewTestUnit(TestUnit newTestUnit)
	{
		TestUnits.Add(newTestUnit);
	}

	/// <summary>
	/// Nulls every matching slot instead of removing it, so the list never shrinks and later units
	/// keep their indices.
	/// </summary>
	public void RemoveTestUnit(TestUnit toRemove)
	{
		var l = TestUnits.Count;
		for(var i = 0; i < l; i++)
		{
			if(TestUnits[i] == toRemove)
			{
				TestUnits[i] = null;
			}
		}
	}
	
	public void NewTrackableDamagingObject(I_QualificationTrackedDamagingObject iObject)
	{
		// The object is given the unit count as it stands now.
		TrackedObjects.Add(new QualTrackedDamagingObject(iObject,TestUnits.Count));
	}

	public void NewInstantaneousDamagingBeam(LaserRequestReturn info,Vector3 firingPosition,Vector3 firingDirection)
	{
		foreach(var tUnit in TestUnits)
		{
			if(tUnit != null)
			{
				NewInstantaneousDamagingBeam_(tUnit,info,firingPosition,firingDirection);
			}
		}
	}

	/// <summary>
	/// The cast length is the distance to the unit, and the near-miss is the gap between the unit
	/// and the point on the beam at that distance. Example: firing from the origin along (1,0,0) at
	/// a unit at (3,4,0) gives range 5, point (5,0,0) and a miss of √20 ≈ 4.47. This is only
	/// reported if nothing blocks the beam before that range.
	/// </summary>
	private void NewInstantaneousDamagingBeam_(TestUnit testUnit,LaserRequestReturn info,Vector3 firingPosition,Vector3 firingDirection)
	{
		float actualRange = Vector3.Distance(firingPosition,testUnit.Position);
		var targetPosition = firingPosition + firingDirection*actualRange;
		float distanceMissed = Vector3.Distance(targetPosition,testUnit.Position);

		float interpolationAmmount = 0;
		
		_ourReturn.Setup(firingPosition, firingDirection, actualRange, 1);
		
		_ourCaster.AllConstructs(StaticConstructablesManager.constructables);
		TerrainCast.CheckPath(_ourReturn);
		
		if(!_ourReturn.HitSomething)
		{
			testUnit.ProjectileCameThisClose(distanceMissed,interpolationAmmount);
		}

		_ourReturn.FinishedWithForNow();
	}

	public void RunUpdate()
	{
		DoObjects();
	}
	
	/// <summary>
	/// A dead object first gets ForceSendOnDeath for every live unit and is then removed. Stepping
	/// i and l back by one keeps the next object from being skipped and the loop inside the
	/// shrunken list.
	/// </summary>
	public void DoObjects()
	{
		int i = 0;
		int l = TrackedObjects.Count;
		
		for(i = 0; i < l;++i)
		{
			if(TrackedObjects[i].IsAlive())
			{
				for(int j = 0,k = TestUnits.Count; j < k; ++j)
				{
					if(TestUnits[j] != null)
					{
						if(TrackedObjects[i].Check(j,TestUnits[j]))
						{
							GUISoundManager.GetSingleton().PlayBeep();
						}
					}
					
				}
			}
			else
			{
				for(int j = 0,k = TestUnits.Count; j < k; ++j)
				{
					if(TestUnits[j] != null)
					{
						if(TrackedObjects[i].ForceSendOnDeath(j,TestUnits[j]))
						{
							GUISoundManager.GetSingleton().PlayBeep();
						}
					}
				}
				TrackedObjects.RemoveAt(i);
				--i;
				--l;
			}
		}
	}
}
