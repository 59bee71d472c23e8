/*
 * Treats an ordered list of instruction sets as sequential steps. Check walks them in order and
 * stops at the first one that fails, writing its heading and voice-over into the StillToDo. Draw
 * renders only the first set whose Done flag is false. AddTrack hands out voice-over labels to
 * sets by position.
 */
#region

using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Ftd.Avatar.Build;
using System.Collections.Generic;

#endregion

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
    public class BuildInstructor : IBuildInstructor
    {
        public List<InstructionSet> Sets { get; } = new List<InstructionSet>();

        /// <summary>
        /// When true, completion also waits until build mode is inactive.
        /// </summary>
        public bool LeaveBuildModeOnceDone = true;

        public bool Check(StillToDo toDo)
        {
            var allDone = true;
            for (var i = 0; i < Sets.Count; i++)
            {
                var instructionSet = Sets[i];
                {
                    if (!instructionSet.Check(toDo))
                    {
                        // A titled set gets a bold title line; Title "Hull" with Description "Add
                        // blocks" gives "<b>Hull</b>\nAdd blocks".
                        if (string.IsNullOrEmpty(instructionSet.Title))
                        {
                            toDo.WhatWeAreDoing = instructionSet.Description;
                            toDo.SectionVoiceOver = instructionSet.VoiceOver;
                        }
                        else
                        {
                            toDo.WhatWeAreDoing = $"<b>{instructionSet.Title}</b>\n{instructionSet.Description}";
                            toDo.SectionVoiceOver = instructionSet.VoiceOver;
                        }
                        allDone = false;
                        break;
                    }
                }
            }

            // Every set passed, but while build mode is still active the result is held at false.
            if (allDone)
            {
                if (LeaveBuildModeOnceDone)
                {
                    if (!cBuild.GetSingleton().IsInactive())
                    {
                        allDone = false;
                    }
                }
            }

            return allDone;
        }

        public void Draw()
        {
            for (var i = 0; i < Sets.Count; i++)
            {
                var instructionSet = Sets[i];
                // Uses each set's Done flag rather than calling Check again.
                if (!instructionSet.Done)
                {
                    instructionSet.Draw();
                    break;
                }
            }
        }

        /// <summary>
        /// Label j goes to set startAt + j; with startAt 2, label 0 goes to Sets[2] and label 1 to
        /// Sets[3]. j still advances when a label lookup fails, so that set keeps its voice-over
        /// and the sets after it stay aligned.
        /// </summary>
        public void AddTrack(VoiceOverTrack voiceOverTrack, int startAt)
        {
            var j = 0;
            for (var i = startAt; i < Sets.Count; i++)
            {
                if (voiceOverTrack.GetLabelName(j++, out var trackName))
                {
                    Sets[i].VoiceOver = new VoiceOver(voiceOverTrack, trackName);
                }
            }
        }
    }
}
