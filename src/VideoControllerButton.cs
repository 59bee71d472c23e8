
/// <summary>
/// A ButtonsControllerButton typed on itself that adds no members of its own.
/// </summary>
public class VideoControllerButton : ButtonsControllerButton<VideoControllerButton>
{
}
