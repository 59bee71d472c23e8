/*
 * Medium turning wheel whose display name comes from its localisation file, with "Wheel 3
 * (turning)" as the fallback, and whose size is the M preset.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class TurnWheel3m : TurnWheel
{
    static TurnWheel3m()
    {
        _locFile = Loc.GetFile("Wheels_TurnWheel3m");
    }
    public override string Name
    {
        get
        {
            return _locFile.Get("String_Wheel3Turning", "Wheel 3 (turning)", true);
        }
    }
    public override WheelSize Size
    {
        get
        {
            return WheelSize.M;
        }
    }    
    public static ILocFile _locFile;
}
