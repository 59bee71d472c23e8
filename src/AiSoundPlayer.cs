/*
 * Plays the AI voice line for a mode, choosing the clip by the construct's travel restriction and
 * an activity or movement type. Both enum overloads map the value to a clip name and call the
 * string overload, which adds a prefix and plays the clip only if the configured audio list
 * contains it.
 */
#region

using SeltaVel.Ai;
using SeltaVel.Core.UiSounds;
using SeltaVel.Modding;

#endregion

public static class AiSoundPlayer
{
    public static void PlayAiVoice(ForceTravelRestrictions mode, enumCommanderActivity type)
    {
        // Values not listed here play nothing.
        if (type == enumCommanderActivity.combat)
            PlayAiVoice(mode, "CombatMode");
        else if (type == enumCommanderActivity.patrol)
            PlayAiVoice(mode, "PatrolMode");
        else if (type == enumCommanderActivity.on)
            PlayAiVoice(mode, "On");
        else if (type == enumCommanderActivity.off)
            PlayAiVoice(mode, "Off");
        else if (type == enumCommanderActivity.fleetmove)
            PlayAiVoice(mode, "FleetMove");
    }

    public static void PlayAiVoice(ForceTravelRestrictions mode, MovementType type)
    {
        // Movement types reuse the activity clip names: AI uses CombatMode, Travel uses PatrolMode
        // and PlayerOrder uses FleetMove.
        if (type == MovementType.AI)
            PlayAiVoice(mode, "CombatMode");
        else if (type == MovementType.Travel)
            PlayAiVoice(mode, "PatrolMode");
        else if (type == MovementType.Off)
            PlayAiVoice(mode, "Off");
        else if (type == MovementType.PlayerOrder)
            PlayAiVoice(mode, "FleetMove");
    }

    public static void PlayAiVoice(ForceTravelRestrictions mode, string clipName)
    {
        // The default is Sea for any restriction other than Land, AllTerrain or Air; for example,
        // Land with MovementType.AI looks up "landCombatMode".
        var clipPrefix = "Sea";
        if (mode == ForceTravelRestrictions.Land)
        {
            clipPrefix = "land";
        }
        else if (mode == ForceTravelRestrictions.AllTerrain)
        {
            clipPrefix = "allterrain";
        }
        else if (mode == ForceTravelRestrictions.Air)
        {
            clipPrefix = "air";
        }

        var value =
            Configured.i.AudioClips.Find(clipPrefix + clipName, out var contains);
        // A clip missing from the list is silently skipped.
        if (contains)
            GUISoundManager.GetSingleton().PlayThis(value.AudioClip, 1f);
    }
}
