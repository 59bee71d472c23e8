/// <summary>
/// Exposes a laser node and whether its owner is alive.
/// </summary>
public interface IHasLaser
{
    LaserNode Node { get; }
    bool IsAlive { get; }
}
