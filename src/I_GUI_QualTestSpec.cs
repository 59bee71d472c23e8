/// <summary>
/// GUI-facing test specification that hands out the VUT and test-unit manager interfaces, and gets
/// or sets the enumQualTestType, with a fallback for when no type is selected.
/// </summary>
public interface I_GUI_QualTestSpec
{
	I_GUI_VUTManager GetVUTManagerGUIInterface();

	I_GUI_TestUnitManager GetTestUnitManagerGUIInterface();

	void SetTestType(enumQualTestType newType);

	enumQualTestType GetTestType();

	void SetDefaultTestTypeIfNoneSelected();
}
