/// <summary>
/// Read-only rotation angle plus an alive flag.
/// </summary>
public interface IHasAngle
{
    float RotationAngle { get; }
    bool IsAlive { get; }
}
