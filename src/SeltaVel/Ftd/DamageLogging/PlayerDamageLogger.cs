/*
 * Uses the base damage logger's behaviour unchanged, under its own type.
 */
using SeltaVel.Blocks.Ai.WeaponControl;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Factions.Designs;

namespace SeltaVel.Ftd.DamageLogging
{
    public class PlayerDamageLogger : BaseDamageLogger
    {
    }
}
