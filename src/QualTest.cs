/*
 * Holds a qualification test specification: the vehicles under test, the test units and the chosen
 * test type. Selecting DamageAndAccuracyUnderFire replaces the unit list with a single synthetic
 * target. Selecting any other type leaves both the type and the units unchanged.
 */
using System;
using SeltaVel.Core.Logger;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using UnityEngine;
using Random = System.Random;

public class QualTest : I_GUI_QualTestSpec
{
    private VUTManager VutManager = new VUTManager();
    
    private TestUnitManager TestUnitManager = new TestUnitManager();
    
    private enumQualTestType _testType = enumQualTestType.None;

    public I_GUI_VUTManager GetVUTManagerGUIInterface()
    {
        return VutManager;
    }
    
    public I_GUI_TestUnitManager GetTestUnitManagerGUIInterface()
    {
        return TestUnitManager;
    }

    public void SetDefaultTestTypeIfNoneSelected()
    {
        if (_testType == enumQualTestType.None)
        {
            SetTestType(enumQualTestType.DamageAndAccuracyUnderFire);
        }
    }
    
    
    public void SetTestType(enumQualTestType newType)
    {
        // Returning early keeps an already configured unit list from being cleared and rebuilt.
        if (_testType == newType)
        {
            return; //no change necessary
        }
        if (newType == enumQualTestType.DamageAndAccuracyUnderFire)
        {
            TestUnitManager.ClearTestUnits();
            TestUnitManager.AddTestUnit(new TestUnitSpec(){TargetType =enumTestUnitType.SyntheticTarget});
            _testType = newType;

        }
    }

    public enumQualTestType GetTestType()
    {
	    return _testType; 
    }
}
