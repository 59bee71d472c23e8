/*
 * Switches the active player profile to ProfileName and finishes in one call.
 */
using SeltaVel.Boot.Settings;
using SeltaVel.PlayerProfiles;
using Newtonsoft.Json;

namespace SeltaVel.Boot.Instructions
{
    public class BootInstruction_ProfileChange : AbstractBootInstruction
    {
        /// <summary>
        /// A JSON body without this field keeps the placeholder text as the profile name.
        /// </summary>
        public string ProfileName { get; set; } = "Profile name";

        [JsonConstructor]
        public BootInstruction_ProfileChange(){ }

        public BootInstruction_ProfileChange(string profileName)
        {
            ProfileName = profileName;
        }

        public override InstructionState Run()
        {
            ProfileManager.Instance.ChangePlayer(ProfileName);
            return InstructionState.Done;
        }
    }
}
