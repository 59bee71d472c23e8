/*
 * Quits the game through GameEvents after a CoroutineLaunch.Invoke delay of 10.
 */
using SeltaVel.Core.Timing;

public class SteamActionReset : ISteamAction
{
    public void Do()
    {
        CoroutineLaunch.Invoke(() => new GameEvents().__GameQuit(), 10);
    }
}
