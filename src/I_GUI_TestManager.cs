/// <summary>
/// GUI-facing test manager that launches a given number of tests, gives indexed access to test
/// instances, reports completed and running counts, an average score and GetSTDScore, and resets or
/// saves results.
/// </summary>
public interface I_GUI_TestManager
{
	I_GUI_QualTestSpec GetTestSpecificationGUIInterface();

	bool BeginTests(int number);

	int TestCount { get; }

	QualTestInstance GetTestInstance(int index);

	float GetAverageScore(bool incUnfinished);

	int GetCompletedTestCount();

	bool CanTestsBeLaunched(int number);

	int GetRunningTestCount();

	bool CanTestSpecBeEdited();

	bool FullReset();

	float GetSTDScore();

	bool SaveTestResults();
}
