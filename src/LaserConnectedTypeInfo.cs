public class LaserConnectedTypeInfo : ConnectedTypeInfo
{
    /// <summary>
    /// A plain count that starts at zero; nothing here caps or checks it.
    /// </summary>
    public int QSwitches = 0; //pulsed laser
}
