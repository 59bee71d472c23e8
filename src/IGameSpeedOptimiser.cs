/// <summary>
/// Derives a target fixed delta time and a game speed from current values and fps.
/// </summary>
public interface IGameSpeedOptimiser
{
    float GetFixedDeltaTimeToAimFor(float startingDeltaTime, float fps);
    float GetGameSpeed(float gameSpeed, float fps);
}
