/*
 * Holds the shared instructor voice-over clips, all taken from one track and looked up by label
 * regardless of case. Get resets every clip whenever the requested label differs from the last one
 * it returned, while asking again for the same label returns it untouched. NoSoundSelected, which
 * Instruction.Check calls on success, forgets the last label so the next Get resets every clip
 * even for the same label.
 */
using System.Collections.Generic;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.Logger;

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
    public static class StillToDoVoiceOvers
    {
        private static VoiceOverTrack _track;
        private static Dictionary<string,VoiceOver> _dictionary = new Dictionary<string,VoiceOver>();
        private static List<VoiceOver> _allVoiceOvers = new List<VoiceOver>();

        private static void Add(VoiceOver member)
        {
            // Keys are lower-cased so Get matches any casing. A repeated label would replace the
            // dictionary entry but would still be added again to the reset list.
            _dictionary[member.Label().ToLowerInvariant()] = member;
            _allVoiceOvers.Add(member);
        }

        static StillToDoVoiceOvers()
        {
            // Every voice-over below shares this one track.
            _track = new VoiceOverTrack("R_VoiceOvers/Common_Instructor/clip","R_VoiceOvers/Common_Instructor/Label Track");
            
            Add(new VoiceOver(_track,"Done"));
            
            Add(new VoiceOver(_track,"Begin Build"));
            Add(new VoiceOver(_track,"Enter Build"));
            Add(new VoiceOver(_track,"Right Bracket"));
            Add(new VoiceOver(_track,"Left Bracket"));
            Add(new VoiceOver(_track,"Caps Lock"));
            Add(new VoiceOver(_track,"Mirror On"));
            Add(new VoiceOver(_track,"Mirror Off"));
            
            Add(new VoiceOver(_track,"Close Inventory"));
            Add(new VoiceOver(_track,"Open Inventory"));

            Add(new VoiceOver(_track,"Select red tab"));
            Add(new VoiceOver(_track,"Select red block"));
            
            Add(new VoiceOver(_track, "left click place"));
            Add(new VoiceOver(_track, "left click remove"));
            Add(new VoiceOver(_track, "right click remove"));
            
            Add(new VoiceOver(_track, "wrong block"));
            
            Add(new VoiceOver(_track, "move marker"));
            Add(new VoiceOver(_track, "rotate marker"));
        }

        /// <summary>
        /// The last voice-over returned by Get. While it is null, the next successful Get resets
        /// every clip.
        /// </summary>
        private static VoiceOver _lastFound = null;

        public static void NoSoundSelected()
        {
           _lastFound = null;
        }

        public static VoiceOver Get(string label)
        {
            if (_dictionary.TryGetValue(label.ToLowerInvariant(), out var result))
            {
                if (_lastFound == result)
                {
                    return result;
                }
                
                foreach (var member in _allVoiceOvers)
                {
                    member.Reset();
                }

                _lastFound = result;
                return result;
            }
            
            // An unknown label logs a warning, returns null and leaves _lastFound as it was.
            AdvLogger.LogWarning("Did not find voice over label " + label);
            return null;
        }
    }
}
