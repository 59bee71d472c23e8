/*
 * A small value pair of ready and idle counts that renders itself as HUD text, with the idle part
 * wrapped in grey colour tags.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Avatar.HUD;

public struct Control
{
    public readonly int Can;

    public readonly int Cant;

    public static ILocFile _locFile = Loc.GetFile("Avatar_HUD_Control");

    public Control(int can, int cant)
    {
        Can = can;
        Cant = cant;
    }

    /// <summary>
    /// Any non-zero count, negative included, is shown, and both zero gives an empty string. For
    /// Can 3 and Cant 2 the template yields "3 RDY &lt;color=grey&gt;2 IDLE&lt;/color&gt;".
    /// </summary>
    public override string ToString()
    {
        if (Can != 0 && Cant != 0)
        {
            return _locFile.Format("String_RdyIdle", "{0} RDY <color=grey>{1} IDLE</color>", Can, Cant);
        }
        if (Can != 0)
        {
            return _locFile.Format("String_Rdy", "{0} RDY", Can);
        }
        if (Cant != 0)
        {
            return _locFile.Format("String_Idle", "<color=grey>{0} IDLE</color>", Cant);
        }
        return "";
    }

    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }

    public bool Equals(Control other)
    {
        if (Can == other.Can)
        {
            return Cant == other.Cant;
        }
        return false;
    }

    /// <summary>
    /// Packs the pair into one number, so Can 3 and Cant 2 give 30002.
    /// </summary>
    public override int GetHashCode()
    {
        return 10000 * Can + Cant;
    }
}
