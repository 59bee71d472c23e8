/*
 * Holds a clamped channel setting from 0 to 2, exposed as a slider, and turns it into a localised
 * drive name.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class DriveData : PrototypeSystem
{
	public static ILocFile _locFile;

	[LocalIntSliderScraped(0u, "###Control_DriveMaintainer_Data.Attribute_Channel", "Channel", "", 0, 2, 1)]
	public VarIntClamp Channel { get; set; } = new VarIntClamp(0, 0, 2);


	public DriveData(uint uniqueId)
		: base(uniqueId)
	{
	}

	public string ChannelName()
	{
		// 0 and 1 map to the first and second drives; any other value, which the clamp limits to
		// 2, falls through to the third drive.
		if ((int)Channel == 0)
		{
			return _locFile.Get("Return_PrimaryStimDrive", "First stim drive");
		}
		if ((int)Channel == 1)
		{
			return _locFile.Get("Return_SecondaryStimDrive", "Second stim drive");
		}
		return _locFile.Get("Return_TertiaryStimDrive", "Third stim drive");
	}

	static DriveData()
	{
		_locFile = Loc.GetFile("Control_DriveMaintainer_Data");
	}
}
