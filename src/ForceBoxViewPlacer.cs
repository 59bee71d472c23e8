/*
 * Each frame, draws a labelled box around each out-of-play force near the camera, using a fixed
 * pool of 100 text cubes. The first access to Instance builds the pool and subscribes Update to
 * the game's update event, and TearDown clears the instance and unsubscribes. Update fills cubes
 * from index 0 upward, then hides every cube it did not use, so all cubes hide while GUIs are
 * switched off.
 */
using UnityEngine;
using SeltaVel.Core;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Ui.Displayer;

public class ForceBoxViewPlacer
{
    public static ForceBoxViewPlacer Instance => _instance != null ? _instance : (_instance = new ForceBoxViewPlacer());

    private ForceBoxViewPlacer()
    {
        TestTearDown.RegisterForSingletonTeardown(TeardownPhase.NormalOperations, TearDown);
        GameEvents.UpdateEvent.RegWithEvent(Update);
        // The pool is built only here; Update just activates, moves and relabels these cubes, so
        // no more than 100 boxes can show at once.
        for (var i = 0; i < 100; i++)
        {
            _cubes[i] = R_Core.ForceViewBox.InstantiateACopy();
            TransformOrganiserPersistent.Instance.Organise(_cubes[i].transform, "Force Cubes");
        }
    }

    private void TearDown()
    {
        _instance = null;
        GameEvents.UpdateEvent.UnregWithEvent(Update);
    }

    private void Update(ITimeStep dt)
    {
        var k = 0;
        if (GuiDisplayBase.displayGUIs)
        {
            var position = CameraManager.GetSingleton().Position;
            // This is a squared distance, so it compares against 5000 units without taking a
            // square root for each force.
            var maxSqrDistance = 25000000;
            foreach (var force in ForceManager.Instance.forces)
            {
                if (!force.IsInPlay)
                {
                    // && binds tighter than ||. Outside a battle, any out-of-play force passes.
                    // During a battle, the force must be included in it, not be a blueprint and
                    // not be withdrawn.
                    if (!BattleOrchestrator.Active || force.BattleInfo.IncludedInBattle &&
                        force.State != enumForceState.Blueprint && !force.BattleInfo.Withdrawn)
                    {
                        if ((force.GetGamePositionOfForce() - position).sqrMagnitude < maxSqrDistance && (force.Visible || force.FactionId == GAME_STATE.MyTeam))
                        {
                            var textCube = _cubes[k++];
                            textCube.Active = true;
                            // The left and right faces both show the name, and the top face shows
                            // the repair-state text.
                            textCube.SetSizePositionRotation(force.GetBoundingBox(true));
                            textCube.SetTextLeft(force.Name);
                            textCube.SetTextRight(force.Name);
                            textCube.SetTextUp(force.ZENLELIX.StateOfRepairString());
                        }
                    }
                }
                // Once all 100 cubes are used, the remaining forces get no box this frame.
                if (k >= 100)
                {
                    break;
                }
            }
        }

        for (var i = k; i < 100; i++)
        {
            _cubes[i].Active = false;
        }
    }

    private static ForceBoxViewPlacer _instance = null;

    private readonly TextCube[] _cubes = new TextCube[100];
}
