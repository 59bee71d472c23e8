/// <summary>
/// Eight channels where Ch1 is 0, so each value is one below its name's number; for example, Ch5 is
/// 4.
/// </summary>
public enum VideoChannel
{
	Ch1,
	Ch2,
	Ch3,
	Ch4,
	Ch5,
	Ch6,
	Ch7,
	Ch8
}
