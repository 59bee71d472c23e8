/// <summary>
/// Stands in for the map before any map has woken (MapSingleton.GetSingleton), so callers never get
/// null: there is no map, water or terrain to show or hide, so every call does nothing.
/// </summary>
public class MockMapGameObject : IMapGameObject
{
	public void Disable()
	{
	}

	public void Enable()
	{
	}

	public void EnableWater()
	{
	}

	public void DisableWater()
	{
	}

	public void ToggleWater()
	{
	}

	public void SetPeripherals()
	{
	}

	public void DisableTerrain()
	{
	}

	public void EnableTerrain()
	{
	}
}
