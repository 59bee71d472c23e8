/// <summary>
/// Water control preferences numbered from 1, so 0 matches no member.
/// </summary>
public enum enumWaterControlPreference
{
	enginesTGWinchesUJ = 1,
	enginesTGHyrofoilsUJ,
	winchesTGHydrofoilsUJ
}
