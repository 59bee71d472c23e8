/// <summary>
/// Starts at 1, so zero is no preference.
/// </summary>
public enum enumJetControlPreference
{
	justAir = 1,//use for turbojets and airship propellers
	waterAndAir//use for bow and stern thrusters
}
