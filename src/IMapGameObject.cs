/// <summary>
/// Turns the map object, its water and its terrain on or off, and sets its peripherals.
/// </summary>
public interface IMapGameObject
{
	void Disable();

	void Enable();

	void EnableWater();

	void DisableWater();

	void ToggleWater();

	void SetPeripherals();

	void DisableTerrain();

	void EnableTerrain();
}
