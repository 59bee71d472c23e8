/*
 * Manages a construct's AI nodes, creating a node for each mainframe and a feeler for each node.
 * Once per second, for constructs on the local player's team, it checks whether every steering
 * node has lost control. If so, it posts a notice naming the construct with a likely reason. The
 * scheduler hook added in the constructor is removed in CleanUpFlowDown.
 */
using System;
using SeltaVel.Ai;
using SeltaVel.Common.Scheduling;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;

public class AiNodeSet : GovernedSetManager<AiNode, AiFeeler, AiConnectedTypeInfo, AIMainframe>
{
    public static ILocFile _locFile;

    static AiNodeSet()
    {
        _locFile = Loc.GetFile("AI_NodeSet");
    }

    public AiNodeSet(MainConstruct C) : base(C)
    {
        HookUpRefreshFunctionToAChangeListener(new Guid("8277a5c7-344e-475d-b084-03ade5ded3b8"));
        ((ISchedulerRestricted)C.Scheduler).RegisterFor1PerSecond(CheckForOutOfControl);
    }

    private void CheckForOutOfControl(ITimeStep obj)
    {
        if (C.GetTeam() == GAME_STATE.MyTeam)
        {
            float outOfControlTime;
            if (OutOfControl(out outOfControlTime))
            {
                // Below 99% alive blocks blames damage. For example, a fraction of 0.985 gives
                // 98.5, which blames damage, while 1.0 points to settings.
                var reason = 100f * C.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables() < 99f
                    ? _locFile.Get("String_PossiblyDueToDamage", "possibly due to damage!")
                    : _locFile.Get("String_CheckAISettings", "check AI settings and thruster/control configs.");
                InfoStore.Add(_locFile.Format("Info_UnableToManeuver",
                    "<color=red>{0}</color>'s AI is <color=red>unable to maneuver correctly</color>, {1}", C.GetName(),
                    reason));
            }
        }
    }

    public override AiNode MakeNode(AllConstruct C, AIMainframe B)
    {
        return new AiNode(C, B);
    }

    public override AiFeeler MakeFeeler(AiNode node)
    {
        return new AiFeeler(node);
    }

    public bool OutOfControl(out float maxTime)
    {
        // With no nodes the construct is not out of control and the time is 0.
        if (Nodes.Count == 0)
        {
            maxTime = 0f;
            return false;
        }

        // Starts high so the first out-of-control node's time replaces it through Min.
        maxTime = 10000f;
        var anyNodeSteering = false;
        var anyNodeInControl = false;
        foreach (var aiNode in Nodes)
        {
            // Only nodes whose movement is not Off and that have a manoeuvre selected count as
            // steering.
            if (aiNode.Master.MovementType != MovementType.Off &&
                aiNode.Master.Pack.GetSelectedManoeuvre(out _))
            {
                anyNodeSteering = true;
                float nodeTime;
                if (!aiNode.Master.Common.Compliance.OutOfControl(out nodeTime))
                {
                    anyNodeInControl = true;
                    // A single node in control forces the time to 0, and later Min calls keep it
                    // there.
                    maxTime = 0f;
                }
                else
                {
                    maxTime = Mathf.Min(maxTime, nodeTime);
                }
            }
        }

        // Out of control requires at least one steering node and none in control. For example, one
        // node Off and one out of control for 3 gives true with maxTime 3.
        return !anyNodeInControl && anyNodeSteering;
    }

    /// <summary>
    /// Unregisters the once-per-second check that the constructor added.
    /// </summary>
    protected override void CleanUpFlowDown()
    {
        ((ISchedulerRestricted)C.Scheduler).UnregisterFor1PerSecond(CheckForOutOfControl);
    }
}
