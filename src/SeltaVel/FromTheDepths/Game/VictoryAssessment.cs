/*
 * Decides when a game instance has ended by checking its victory conditions. The server broadcasts
 * the outcome, and the result is recorded as a win or loss in persistent storage before the
 * debrief UI opens. AssessVictory runs once per instance thanks to a flag, and
 * _Client_GameFinished does the local handling, which the host also performs.
 */
using SeltaVel.Core;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Game;
using SeltaVel.Ftd.Modes.Common.Debriefing;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.GridCasts;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game
{
    public class VictoryAssessment
    {
        /// <summary>
        /// Set only after a non-null result, so calls that find no outcome keep trying.
        /// </summary>
        bool _victoryOrFailureAssigned = false;


        public void AssessVictory()
        {
            if (GAME_STATE.GetGameType() == enumGameType.worldeditor)//only real game victories please
                return;

            if (_victoryOrFailureAssigned)//no point being called twice, it will have been declared by the first battle calling this
                return;

            // this is only ever run by the server

            var result = InstanceSpecification.i.VictoryConditions.AssessConditions();

            // Null means no condition has resolved yet.
            if (result == null)
                return;

            // The server queues a GameFinished RPC and then handles the result locally too; a
            // client logs an error but still runs the local handling and sets the flag.
            if (Net.IsServer)
                Coms.AddRpc(new RpcRequest(x => ServerOutgoingRpcs.GameFinished(x, result)));
            else if (Net.IsClient)
                AdvLogger.LogError("Client should not be in AssessVictory.");

            _Client_GameFinished(result);

            _victoryOrFailureAssigned = true;
        }

        public void _Client_GameFinished(SeltaVel.Ftd.Planets.Instances.VictoryConditions.ConditionHeader result)
        {
            var persistance = Planet.i.InstancePersistenceStorage.GetPeristentInfoWithSpec();

            // if we won...
            if (result.PassFail == enumPassFail.Pass && result.FactionAffected == GAME_STATE.MyTeam)
            {
                persistance.Persistence.CurrentProgress.WinLose = WinLoose.Win;

                persistance.Persistence.PriorPerformance.Completed = true;
                persistance.Persistence.PriorPerformance.RegisterWin(InstanceSpecification.i.Progression.GameTime, persistance.GetTotalCost(), persistance.GetScoreAfterFactoring());

                // Only the win branch saves the storage; the loss branch changes it without
                // calling the save.
                Planet.i.SaveInstancePersistenceStorage();
            }
            else
            {
                persistance.Persistence.PriorPerformance.RegisterLoss();
                persistance.Persistence.CurrentProgress.WinLose = WinLoose.Loose;
            }


            var info = new Debrief(persistance, result);
            var gui = new DebriefUi(info);
            gui.ActivateGui();
        }
    }
}
