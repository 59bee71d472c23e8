/// <summary>
/// Per-step scratch data for an engine: Setup stores the time step and zeroes the fuel-used and RPM
/// values.
/// </summary>
public class EngineModelTick
{
    public float TimeStep { get; private set; }
    public float FuelUsed { get; set; }
    public float RelativeRpm { get; set; }

    public void Setup(float timeStep)
    {
        TimeStep = timeStep;

        this.FuelUsed = 0;
        this.RelativeRpm = 0;
    }
}
