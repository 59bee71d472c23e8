/*
 * A custom battle participant with penalty points that can be disqualified.
 */
namespace SeltaVel.Ftd.Modes.CustomBattleMode
{
    public interface IDisqualifiable
    {
        float PenaltyPoints { get; set; }

        void Disqualify(CustomBattleModeState state);

        bool Disqualified { get; }
    }
}
