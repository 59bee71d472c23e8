/// <summary>
/// How long a message repeats: once, until the next message, or until told.
/// </summary>
public enum enumRepeatMode
{
	once,
	untilNextMessage,
	untilISaySo
}
