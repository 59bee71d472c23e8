/*
 * Writes the music and sound volumes to the current profile's audio module and finishes in one
 * call.
 */
using SeltaVel.Boot.Settings;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.Boot.Instructions
{
    
    public class BootInstruction_SetVolume : AbstractBootInstruction
    {
        
        public BootInstruction_SetVolume(float musicVolume, float soundVolume)
        {
            MusicVolume = musicVolume;
            SoundVolume = soundVolume;
        }

        public float MusicVolume { get; set; }

        public float SoundVolume { get; set; }

        public override InstructionState Run()
        {
            // The module is fetched from whichever profile is active when Run is called, so a
            // prior profile change decides which settings are changed.
            ProfileManager.Instance.GetModule<MAudio>().MusicVolume = MusicVolume;
            ProfileManager.Instance.GetModule<MAudio>().SoundVolume = SoundVolume;
            return InstructionState.Done;
        }
    }
}
