/// <summary>
/// Eight actions, with None at 0 as the default, then playback and mute commands up to Unmute at 7.
/// </summary>
public enum VideoAction
{
	None,
	Play,
	Pause,
	Stop,
	Rewind,
	FastForward,
	Mute,
	Unmute
}
