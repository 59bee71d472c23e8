/// <summary>
/// Exposes one GUI alerts-and-status method whose body is empty.
/// </summary>
public class Campaign
{
	public void DisplayAlertsAndStatusOnGUI()
	{
	}
}
