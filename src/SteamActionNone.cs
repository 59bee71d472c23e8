/// <summary>
/// Default action when nothing needs to happen after Steam starts.
/// </summary>
public class SteamActionNone : ISteamAction
{
    public void Do()
    {
        // Do nothing
    }
}
