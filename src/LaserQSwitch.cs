/*
 * A Q-switch component with connection type 3 that counts itself in the connected-type info and
 * turns to face along a passing feeler's incoming direction.
 */
using SeltaVel.Core.Attributes.ClassUtilities;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

[ClassNotifiesWhenLoaded]
public class LaserQSwitch : LaserComponent
{
	public static ILocFile _locFile;
	
	static LaserQSwitch()
	{
		_locFile = Loc.GetFile("Laser_QSwitch");
	}

	protected override int ConnectionType => 3;

    public override void UpdateConnectedTypeInfo(LaserConnectedTypeInfo connectedTypeInfo)
    {
        // Each Q-switch adds one to the count; the tech info describes rates for one to four.
        connectedTypeInfo.QSwitches++;
    }

    public override void FeelerFlowDown(LaserFeeler feeler)
    {
        // No base call here, so this piece only orients itself and adds nothing to the feeler.
        Orientate(feeler.LocalInDirection);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Laser Q switch"), _locFile.Get("SpecialDescription", "Chops the laser beam up in to pulses.  More Q switches results in a faster pulse up to 4.  Connects to a laser coupler."));
    }

    public override BlockTechInfo GetTechInfo()
    {
        // The listed rates double with each added switch: 1, 2, 4 and 8 shots per second for one
        // to four.
        return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_OnePerSecond", "One QSwitch fire rate is once per second")).AddStatement(_locFile.Get("TechInfo_TwoPerSecond", "Two is twice per second")).AddStatement(_locFile.Get("TechInfo_FourPerSecond", "Three is four times per second")).AddStatement(_locFile.Get("TechInfo_EightPerSecond", "Four (max) is 8 times per second"));
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to a laser coupler.");
    }
}
