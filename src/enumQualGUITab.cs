/// <summary>
/// Tabs of the qualification GUI: vehicle select, test setup and monitor.
/// </summary>
public enum enumQualGUITab
{
	VehicleSelect,
	TestSetup,
	Monitor
}
