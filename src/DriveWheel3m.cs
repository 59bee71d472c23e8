/*
 * A DriveWheel of size WheelSize.M whose display name comes from its own localisation file, with
 * an English fallback.
 */
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class DriveWheel3m : DriveWheel
{
    public static ILocFile _locFile;

    static DriveWheel3m()
    {
        _locFile = SeltaVel.Localisation.Loc.GetFile("Wheels_DriveWheel3m");
    }

    public override string Name
    {
        get { return _locFile.Get("String_Wheel3M", "Wheel 3m"); }
    }

    public override WheelSize Size
    {
        get { return WheelSize.M; }
    }
}
