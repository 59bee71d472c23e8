/// <summary>
/// Read-only flags for mass display and build mode.
/// </summary>
public interface IInteractionSettings
{
    bool DisplayMass { get; }
    bool IsBuildMode { get; }
}
