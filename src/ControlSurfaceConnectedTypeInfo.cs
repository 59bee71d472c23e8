using SeltaVel.Ftd.Constructs.Modules.Main;

/// <summary>
/// Connection info for the control surface node set; adds nothing.
/// </summary>
public class ControlSurfaceConnectedTypeInfo : ConnectedTypeInfo
{
}
