/*
 * Holds one skill's current value as a fraction, derived from the character level through
 * Maths.AsymptoticExponential with a pedestal, a level count and a closeness target. ToString
 * formats the value as a localized percentage line.
 */
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Core.Help;

namespace SeltaVel.Ftd.Avatar.Skills
{   
    public class SkillRollOff
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_Skills_RollOff");
        public string Description { get; set; }

        public float CurrentValue;
        float Pedestal;
        float LevelsRequired;
        float ToGetTo;

        public SkillRollOff(float pedestal, float levelsRequired, float toGetTo = 0.1f)
        {
            Pedestal = pedestal;
            LevelsRequired = levelsRequired;
            ToGetTo = toGetTo;
            Description = "";
        }

        public void CalcSkillAtLevel(float level)
        {
            // Below level 1 the value stays at 1, meaning 100%; from level 1 onward it follows the
            // asymptotic curve starting from 1.
            if (level >= 1)
            {
                CurrentValue = Maths.AsymptoticExponential(level, 1, Pedestal, LevelsRequired, ToGetTo);
            }
            else
            {
                CurrentValue = 1;
            }
        }

        /// <summary>
        /// With the default ToGetTo of 0.1 and a Pedestal of 0.5, the note reads "90% of best (50%)
        /// will be achieved by level", followed by LevelsRequired.
        /// </summary>
        public override string ToString() => _locFile.Format("String_AchievedByLevel", "{0}: {1}% \n   <i><size=10>({2}% of best ({3}%) will be achieved by level {4})</size></i>\n", Description, Rounding.R1(CurrentValue * 100), (1 - ToGetTo) * 100, Pedestal * 100, LevelsRequired);
    }
}
