/*
 * Owns the test units of one qualification test. It creates them from specs, rebuilds their target
 * lists from the vehicle manager, updates them each tick, formats their firing state for display
 * and destroys them when the test ends.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

public class TestUnitManagerInstance : I_VutManager_TestUnitManager
{
	static TestUnitManagerInstance()
	{
		// Loaded in the static constructor, before the first GetTestUnitString uses it.
		_locFile = Loc.GetFile("Qualification_TestUnitManagerInstance");
	}

	public Vector3 Offset
	{
		get;
		set;
	}

	private List<TestUnit> _units = new List<TestUnit>();

	public int TestUnitCount
	{
		get { return _units.Count; }
	}

	public I_Targetable GetTarget(int index)
	{
        return _units[index].iTarget;
	}

    public void AddTestUnit(TestUnitSpec spec, I_QualTestScore instance)
	{
		// Only synthetic targets are created; any other type logs an error and is not added, so
		// TestUnitCount can be lower than the spec count.
		if (spec.TargetType == enumTestUnitType.SyntheticTarget)
		{
			_units.Add(new TestUnit_SyntheticTarget(spec, instance, Offset));
		}
		else
		{
			AdvLogger.LogError("Unknown test unit type", LogOptions._AlertDevInGame);
		}
	}

	public void CleanUpTestWhenFinished()
	{
		foreach (TestUnit testUnit in _units)
		{
			testUnit.DestroyCompletely();
		}
	}

	public void ProvideTargetInfo(I_TestUnitManager_VutManager iTargetInfo)
	{
		foreach (TestUnit testUnit in _units)
		{
			if (testUnit != null)
			{
				// Each refresh wipes the list and rebuilds it from the constructables that are not
				// null, so destroyed ones drop out on the next tick.
				testUnit.WipeTargetList();

				for(int i =0 ; i < iTargetInfo.ConstructableCount; i++)
				{
					testUnit.AddTarget(iTargetInfo.GetConstructableTarget(i));
				}
			}
		}
	}

	public void RunUpdate()
	{
		foreach (TestUnit testUnit in _units)
		{
			if (testUnit != null)
			{
				testUnit.RunUpdate();
			}
		}
	}

	public static ILocFile _locFile;
	public string GetTestUnitString(int index)
	{
		TestUnit testUnit = _units[index];
		TestUnitWeaponSystems w = testUnit.GetWeaponControlModule();
		string _unitString = "";
		// Tests the weapon module through its bool conversion; without one the string stays empty.
		if (w)
		{
			_unitString += _locFile.Format("String_Cannon", "Cannon: <color=cyan>{0}</color> \n", new object[]
			{
				w.Cannon.FiringPattern.DescriptionAndTimeToGo()
			});
			_unitString += _locFile.Format("String_Missile", "Missile: <color=green>{0}</color> \n", new object[]
			{
				w.Missile.FiringPattern.DescriptionAndTimeToGo()
			});
			_unitString += _locFile.Format("String_Laser", "Laser: <color=red>{0}</color>", new object[]
			{
				w.Laser.FiringPattern.DescriptionAndTimeToGo()
			});
			_unitString += _locFile.Format("String_Factors", "\nFactors: Damage: {0}, Inaccuracy: {1}, Rate: {2}", new object[]
			{
				Rounding.R1(w.DamageFactor),
				Rounding.R1(w.InaccuracyFactor),
				Rounding.R1(w.FirePeriodFactor)
			});
		}

		return _unitString;
	}
}
