/*
 * Joins a named multiplayer server and is polled until it succeeds. The first call opens the join
 * menu and notes the real time. Later calls ask for a new host list once more than two seconds of
 * real time have passed. Every call, the first included, tries to select the server by name and
 * password, and on a match it joins and returns Done.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Modes.MainMenu.Ui;
using SeltaVel.Ftd.Multiplayer.Join;
using Newtonsoft.Json;

namespace SeltaVel.Boot.Instructions
{
    public class BootInstruction_JoinServer : AbstractBootInstruction
    {
        public string ServerName { get; set; }

        public string ServerPassword { get; set; }

        [JsonConstructor]
        public BootInstruction_JoinServer(){ }

        public BootInstruction_JoinServer(string serverName, string serverPassword)
        {
            ServerName = serverName;
            ServerPassword = serverPassword;
        }
        
        /// <summary>
        /// These fields persist between calls, so the menu opens only once and refreshes are spaced
        /// out.
        /// </summary>
        private bool _menuOpen = false;

        private float _lastRefreshTime;
        
        public override InstructionState Run()
        {
            float realTime = GameTimer.Instance.RealTimeSinceStartUpCache;
            if (!_menuOpen)
            {
                MainMenu main = new MainMenu();
                main.JoinMultiplayer();
                _lastRefreshTime = realTime;
                _menuOpen = true;
            }
            else if (realTime - _lastRefreshTime > 2)
            {
                JoinMenu.LatestJoinMenu.RequestHostList();
                _lastRefreshTime = realTime;
            }

            if (JoinMenu.LatestJoinMenu.TrySelectServerByName(ServerName, ServerPassword))
            {
                JoinMenu.LatestJoinMenu.Join();
                return InstructionState.Done;
            }

            return InstructionState.InProgress;
        }
    }
}
