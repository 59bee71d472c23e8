/*
 * Holds the ordered test unit specs that the GUI adds, reads by index and clears; an out-of-range
 * index throws from the list.
 */
using System.Collections.Generic;

public class TestUnitManager : I_GUI_TestUnitManager
{
    private List<TestUnitSpec> _units = new List<TestUnitSpec>();

    public int TestUnitCount
    {
        get
        {
            return this._units.Count;
        }
    }

    public void AddTestUnit(TestUnitSpec newUnit)
    {
        this._units.Add(newUnit);
    }

    public TestUnitSpec GetTestUnitSpec(int index)
    {
        return this._units[index];
    }

    public void ClearTestUnits()
    {
        this._units.Clear();
    }
}
