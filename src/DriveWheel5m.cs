/*
 * Large drive wheel whose display name is read from its localisation file, with "Wheel 5m" as the
 * fallback, and whose size is the L preset.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class DriveWheel5m : DriveWheel
{
    static DriveWheel5m()
    {
        _locFile = Loc.GetFile("Wheels_DriveWheel5m");
    }
    public override string Name
    {
        get
        {
            return _locFile.Get("String_Wheel5M", "Wheel 5m", true);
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
