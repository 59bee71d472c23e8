/// <summary>
/// Three channel kinds, numbered 0 to 2 in declaration order.
/// </summary>
public enum ChannelType
{
	Youtube,
	Video,
	Camera
}
