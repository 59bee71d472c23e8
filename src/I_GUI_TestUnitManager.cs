/// <summary>
/// Read-only GUI list of test units: a count, and a TestUnitSpec for each index.
/// </summary>
public interface I_GUI_TestUnitManager
{
	int TestUnitCount { get; }

	TestUnitSpec GetTestUnitSpec(int index);
}
