/*
 * Large turning wheel whose display name comes from its localisation file, with "Wheel 5m
 * (turning)" as the fallback, and whose size is the L preset.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class TurnWheel5m : TurnWheel
{
    static TurnWheel5m()
    {
        _locFile = Loc.GetFile("Wheels_TurnWheel5m");
    }
    public override string Name
    {
        get
        {
            return _locFile.Get("String_Wheel5MTurning", "Wheel 5m (turning)", true);
        }
    }
    public override WheelSize Size
    {
        get
        {
            return WheelSize.L;
        }
    }    
    public static ILocFile _locFile;
}
