/*
 * Splits scuttling into two interfaces. The restricted one is told when blocks are destroyed or
 * repaired. The full one exposes scuttling state, data, rules and point totals, a reset and a
 * player-team check.
 */
using System.Collections.Generic;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scuttling
{
    public interface IMainConstructScuttling : IMainConstructScuttlingRestricted, IFullModuleInterface
    {
        string ScuttleText { get; }

        ScuttlingData Data { get; }

        List<ScuttlingRule> AllScuttlingRules { get; }

        float ScuttlingPoints { get; }

        float TagsScuttlingPoints { get; }

        bool IsScuttling { get; }

        void Reset();

        bool IsPlayerTeam();
    }

    public interface IMainConstructScuttlingRestricted : IRestrictedModuleInterface
    {
        void BlockRepaired(Block B);

        void BlockDestroyed(Block B);
    }
}
