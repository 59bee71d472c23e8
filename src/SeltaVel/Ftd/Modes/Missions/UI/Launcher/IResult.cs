/*
 * Gives result text through an out parameter, plus an action to perform.
 */
namespace SeltaVel.Ftd.Modes.Missions.UI.Launcher
{
    public interface IResult
    {
        bool GetResult(out string resultText);

        void DoAction();
    }
}
