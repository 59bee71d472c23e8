/*
 * Shared damage rules used by the damage descriptions while computing each hit. They cover whether
 * this instance deals damage at all (not on a network client), the difficulty and global scaling
 * applied by team, the armour reduction from armour class and pierce, and the on-screen damage
 * markers.
 */
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Avatar.HUD.HudDamageDisplay;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.Ftd.DamageModels
{
    public static class DamageHelp
    {
        public static float AdjustDamage(float d, ObjectId team)
        {
            return !DealDamage ? 0f : d * DifficultyDamageModifier(team);
        }

        public static bool DealDamage => Net.NetworkType != NetworkType.Client;
        
        public static float DifficultyDamageModifier(ObjectId team)
        {
            float teamModifier = 1f;

            // Difficulty applies only in a campaign this instance is in charge of. With a setting
            // of 2, damage credited to the local team is halved to 0.5 and every other team's
            // damage doubles. The configured DamageFactorAttribute constant then multiplies either
            // result.
            if (InstanceSpecification.i.Header.IsAnyCampaignAndImInCharge)
            {
                float difficultyDamageModifier = InstanceSpecification.i.Header.CommonSettings.DifficultyDamageModifier;

                if (difficultyDamageModifier != 1f)
                {
                    if (team == GAME_STATE.MyTeam)
                    {
                        teamModifier = 1f / difficultyDamageModifier;
                    }
                    else
                    {
                        teamModifier = 1f * difficultyDamageModifier;
                    }
                }
            }

            return (float) (teamModifier *
                ConfigurableConstantsNow.Instance.FinalConstants
                    .GetValue<DamageFactorAttribute>());
        }

        public static float ArmourDamageReduction(float AC, float AP)
        {
            return Interp.TwoPointsClamped(0f, AC, 0f, 1f, AP);
        }
        
        public static void DisplayDamageMarker(int damage, DamageType type, ObjectId team)
        {
            // Markers are stored only for damage by the local team, or when running as server.
            if (team == GAME_STATE.MyTeam || Net.IsServer)
            {
                HudDamageDisplayer.Instance.Store.NewDamageInfo(team, damage, type);
                return;
            }
        }
    }
}
