/*
 * Hosts a multiplayer game in one call: a new main menu opens the host screen, this instruction
 * copies its name, password and player limit onto the host options, and then starts hosting.
 */
using SeltaVel.Ftd.Modes.MainMenu.Ui;
using Newtonsoft.Json;

namespace SeltaVel.Boot.Instructions
{
    public class BootInstruction_HostServer : AbstractBootInstruction
    {
        public string ServerName { get; set; }

        public string ServerPassword { get; set; }

        public int PlayerLimit { get; set; }
        
        [JsonConstructor]
        public BootInstruction_HostServer(){ }

        /// <summary>
        /// When the caller omits it, the player limit is 2. The parameterless constructor, used for
        /// JSON, leaves the properties at their type defaults: null, null and 0.
        /// </summary>
        public BootInstruction_HostServer(string serverName, string serverPassword, int playerLimit = 2)
        {
            ServerName = serverName;
            ServerPassword = serverPassword;
            PlayerLimit = playerLimit;
        }
        
        public override InstructionState Run()
        {
            MainMenu mainMenu = new MainMenu();
            var host = mainMenu.HostMultiplayer();
            host.Internals.Options.GameName = ServerName;
            host.Internals.Options.GamePassword = ServerPassword;
            host.Internals.Options.GameComments = "Hosted by developer boot script- ignore";
            host.Internals.Options.PlayerLimit = PlayerLimit;
            // The options are written before HostGame so the game starts with them. Run always
            // returns Done, so one call does all the work.
            host.Internals.HostGame();
            return InstructionState.Done;
        }
    }
}
