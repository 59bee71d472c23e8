/// <summary>
/// Holds two settable flags, mass display and build mode, both starting false.
/// </summary>
public class InteractionSettings : IInteractionSettings
{
	public bool DisplayMass { get; set; } = false;
	public bool IsBuildMode { get; set; } = false;
}
