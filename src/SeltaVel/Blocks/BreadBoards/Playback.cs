/*
 * Turns a breadboard signal into a positional sound. Each Run checks the first input, and when it
 * is above zero it plays the clip named by HashLabel at the construct's centre of mass. The second
 * and third inputs scale the random audible distance and pitch, and all three values are passed
 * through to the outputs. Character and Clipname rebuild HashLabel whenever either one changes.
 * The editor segment offers a character drop-down, a clip drop-down for that character, free text
 * for the label, range bars and a Test button. Requests are queued on a SoundPlayCallback, which
 * hands them to the pooled sound manager.
 */
using SeltaVel.Common.Circuits;
using SeltaVel.Common.Circuits.Ui;
using SeltaVel.Common.Circuits.Ui.Segments;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.ImageFinder;
using SeltaVel.Core.ImageFinder.CharacterClipPacks;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Interpretters = SeltaVel.Ui.Consoles.Interpretters;

namespace SeltaVel.Blocks.BreadBoards
{
    [LocalBoardComponentScraped("###Breadboards_Components_Playback.Attribute_Playback", "Playback", "Plays a sound clip when the first input is above 0. The second input can be used to adjust volume and the third can be used to adjust pitch.")]
    public class Playback : BreadboardModule
    {
        public static ILocFile _locFile = Localisation.Loc.GetFile("Breadboards_Components_Playback");

        /// <summary>
        /// Owned by this module and created in the constructor with this as its target. Play queues
        /// requests here instead of calling the sound manager itself.
        /// </summary>
        private SoundPlayCallback _playback;

        #region Vars
        [Variable(0, "", "")]
        public VarString Character { get; set; } = new VarString("miho", 64);

        [Variable(1, "", "")]
        public VarString Clipname { get; set; } = new VarString("start", 64);

        [LocalSliderScraped(2, "###Breadboards_Components_Playback.Attribute_Delay", "Delay {0}->{1}s", "Min and max values for the delay in playing", 0f, 10f, 0.1f)]
        public VarVector2PairClamp Delay { get; set; } = new VarVector2PairClamp(new Vector2(0, 0), 0, 0, 10);

        /// <summary>
        /// The lookup key passed to SoundFinder. It is rebuilt from Character and Clipname, but it
        /// can also be edited directly through the text input in PopulateSegment.
        /// </summary>
        [Variable(3, "", "")]
        public VarString HashLabel { get; set; } = new VarString("#miho_start", 512);

        /// <summary>
        /// Despite its name, this pair sets the audible distance in metres, and Play writes a value
        /// drawn from it into SoundRequest.MinDistance.
        /// </summary>
        [LocalSliderScraped(4, "###Breadboards_Components_Playback.Attribute_AudibleDistance", "Audible distance {0}->{1}m", "The distance the sound can be heard", 1f, 5000f, 1f)]
        public VarVector2PairClamp Volume { get; set; } = new VarVector2PairClamp(new Vector2(100, 200), 0, 1, 5000);

        [LocalSliderScraped(5, "###Breadboards_Components_Playback.Attribute_Pitch", "Pitch {0}->{1}", "The pitch multiplier for the sound", 0.1f, 10f, 0.05f)]
        public VarVector2PairClamp Pitch { get; set; } = new VarVector2PairClamp(new Vector2(0.95f, 1.1f), 0, 0.1f, 10);
        #endregion

        public override System.Guid ComponentTypeId => new System.Guid("f2947b1b-b5d6-4a14-b9f5-8df278211907");



        public override string Description { get; }
        

        public Playback()
        {
            CreateInput();
            CreateOutput();
            Width.AlterDefault(250);

            _playback = new(this);

            // Both variables share one handler, so a change to either rebuilds HashLabel from the
            // current values of both.
            Character.SetChangeAction(OnCharacterOrClipnameChange);
            Clipname.SetChangeAction(OnCharacterOrClipnameChange);
        }

        private void OnCharacterOrClipnameChange(string arg1, string arg2, ChangeFunctionCallType arg3)
        {
            // An empty first argument leaves the label as it is. Otherwise it is rebuilt, so
            // Character "miho" and Clipname "start" give "#miho_start".
            if (arg1 != "")
            {
                HashLabel.Us = "#" + Character.Us + "_" + Clipname.Us;
            }
        }
        public override string DescribeInput(int i)
        {
            switch (i)
            {
                // Index 0 is the trigger, 1 the audible-distance multiplier and 2 the pitch
                // multiplier. Any index of 2 or more falls to the pitch text, and MaxInputs caps
                // the inputs at 3.
                case 0:
                    return _locFile.Get("Input", "Any input above zero will play a sound file.");
                case 1:
                    return _locFile.Get("VolumeInput", "The audible distance will be multiplied by this value");
                default:
                    return _locFile.Get("PitchInput", "The pitch will be multiplied by this value");
            }
        }

        public override string DescribeOutput(int i)
        {
            switch (i)
            {
                case 0:
                    return _locFile.Get("Output", "Input 1 is passed through");
                case 1:
                    return _locFile.Get("OutputVolume", "The volume input is passed through");
                default:
                    return _locFile.Get("OutputPitch", "The pitch input is passed through");
            }
        }

        public override string DescribeOutputLink(int index)
        {
            return _locFile.Get("OutputLink", "The input passed back out again");
        }

        public override bool Run()
        {
            // When the inputs are not ready, nothing plays, no output is written and the method
            // returns false.
            if (AllInputsReadyOrNotLatched)
            {
                // The first input is only a trigger and is never used to scale the sound. It is
                // still copied to output 0 unchanged.
                var volume = BInputs[0].GetFloat();

                if (volume > 0f)
                {
                    // Inputs 1 and 2 are optional, because MinInputs is 1. When either one cannot
                    // be read, its multiplier becomes 1 and leaves the configured range as it is.
                    if (!TryGetInputFloat(1, out float volumeMod))
                    {
                        volumeMod = 1;
                    }

                    if (!TryGetInputFloat(2, out float pitchMod))
                    {
                        pitchMod = 1;
                    }

                    // A sound is requested on every Run in which input 0 stays above zero, not
                    // only on a rising edge.
                    Play(volumeMod, pitchMod);

                    AssignToOutput(0, volume);
                    AssignToOutput(1, volumeMod);
                    AssignToOutput(2, pitchMod);
                }
                else
                {
                    // When the sound is idle the outputs report the neutral values 0, 1 and 1, the
                    // same multipliers an absent input would give.
                    AssignToOutput(0, 0);
                    AssignToOutput(1, 1);
                    AssignToOutput(2, 1);
                }   

                return true;
            }

            return false;
        }

        private void Play(float volumeMod, float pitchMod)
        {
            var hashName = HashLabel.Us;
            // A new SoundFinder is created for each call. When it finds no request for the label,
            // the method plays nothing and reports no error.
            SoundRequest r = new SoundFinder().GetRequest(_construct.CentreOfMass, hashName);

            if (r != null)
            {
                // A fresh random value is drawn from each range on every play and then scaled by
                // its multiplier. For example, if volumeMod is 2 and the draw from Volume gives
                // 150, MinDistance becomes 300.
                r.MinDistance = volumeMod * Volume.RndBetween;
                r.Pitch = pitchMod * Pitch.RndBetween;
                r.DelayInRequest = Delay.RndBetween;
                _playback.Enqueue(r);
            }
        }

        /// <summary>
        /// ApplyTo receives the owning Playback and a queued SoundRequest. It ignores the owner and
        /// plays the request through the pooled AdvSoundManager.
        /// </summary>
        public class SoundPlayCallback : CallbackWithObject<Playback, SoundRequest>
        {
            public SoundPlayCallback(Playback obj) : base(obj)
            {

            }

            protected override void ApplyTo(Playback obj, SoundRequest toApply)
            {
                Pooler.GetPool<AdvSoundManager>().PlaySound(toApply);
            }
        }

        public override string GetString()
        {
            // The board label shows the hash label in angle brackets, for example "<#miho_start>".
            return "<" + HashLabel.Us + ">";
        }

        public override int MaxInputs => 3;
        public override int MinInputs => 1;
        public override int MaxOutputs => 3;
        public override int MinOutputs => 1;

        public override void PopulateStandardSegment(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
        {
            base.PopulateStandardSegment(segment, displayer);
            CreateAddInputButton(segment, displayer);
            CreateAddOutputButton(segment, displayer);
        }

        public override void PopulateSegment(CircuitComponentEditorSegment segment, CircuitBoardDisplay displayer)
        {
            // Sets the segment's size before the interpreters below are added.
            segment.Resize(1, 16);

            // Every ICharacterClips implementation is constructed here. This list feeds the
            // character drop-down and is also searched below to find the clips of the selected
            // character.
            var soundList = Mirror.ConstructAllOfInterface<ICharacterClips>().ToList();

            DropDownMenuAlt<string> dropDownMenu = new();
            var items = new List<DropDownMenuAltItem<string>>();

            // The first entry sets Character to an empty string. No character then matches, so no
            // clip drop-down is built and the label is typed in by hand.
            items.Add(new DropDownMenuAltItem<string>() { ObjectForAction = "", ToolTip = _locFile.Get("DropDown_NoCharacter_Tip", ("Don't reference a character sound file, allowing any audio clip to be used (assuming you know the #hashtag of it)")), Name = _locFile.Get("DropDown_NoCharacter", "No character") });
            
            foreach (var s in soundList)
            {
                if (!s.Hidden)
                {
                    if (s.IsUnlocked(out string dlcName))
                    {
                        items.Add(new DropDownMenuAltItem<string>() { ObjectForAction = s.HashName, ToolTip = s.Description, Name = s.Name });
                    }
                    else
                    {
                        // Locked characters stay visible, but their action value is empty, so
                        // choosing one behaves like "No character".
                        items.Add(new DropDownMenuAltItem<string>() { ObjectForAction = "", ToolTip = _locFile.Format("DropDown_Locked_Tip", "{0} (unlocked by {1} DLC)", s.Description, dlcName), Name = _locFile.Format("DropDown_Locked", "[LOCKED (dlcName) DLC] {0}", s.Name) });

                    }
                }
            }

            dropDownMenu.SetItems(items.ToArray());

            // Choosing a character calls PopulateSegment again, so the clip drop-down is rebuilt
            // for the new character.
            DropDown<Playback, string> IndustryChooser = new DropDown<Playback, string>(this, dropDownMenu, (I, s) => I.Character.Us == s, (I, s) => 
            { 
                I.Character.Us = s;
                PopulateSegment(segment, displayer); 
            });
            segment.AddInterpretter(IndustryChooser);

            // The selected character is matched by HashName against Character. If nothing matches,
            // the clip drop-down is left out.
            var selectedSound = soundList.FirstOrDefault(t => t.HashName == Character.Us);
            if (selectedSound != null)
            {
                 DropDownMenuAlt<string> ddClip = new();
                 var ddItems = new List<DropDownMenuAltItem<string>>();

                 HashSet<string> seen = new ();

                foreach (var item in selectedSound.EnumerateClipnames())
                {
                    // HashSet.Add returns false for a name already seen, so a clip name listed
                    // more than once appears only once.
                    if (seen.Add(item))
                    {
                        ddItems.Add(new DropDownMenuAltItem<string>() { ObjectForAction = item, ToolTip = _locFile.Get("DropDown_MultipleSoundFiles", "Clip name (there may be multiple sound files associated with this)"), Name = item });
                    }
                }

                ddClip.SetItems(ddItems.ToArray());

                DropDown<Playback, string> ClipNameChooser = new DropDown<Playback, string>(this, ddClip, (I, s) => I.Clipname.Us == s, (I, s) => I.Clipname.Us = s);
                segment.AddInterpretter(ClipNameChooser);
            }

            segment.AddInterpretter(Interpretters.Subjective.Numbers.Quick.TextInput<Playback>(this, t => nameof(HashLabel)));
            segment.AddInterpretter(Interpretters.Subjective.Numbers.Quick.DoubleNubBar<Playback>(this, x => nameof(Delay)));
            segment.AddInterpretter(Interpretters.Subjective.Numbers.Quick.DoubleNubBar<Playback>(this, x => nameof(Volume)));
            segment.AddInterpretter(Interpretters.Subjective.Numbers.Quick.DoubleNubBar<Playback>(this, x => nameof(Pitch)));

            // The Test button plays with both multipliers at 1. It skips the input check in Run
            // and writes no outputs.
            segment.AddInterpretter(Interpretters.Subjective.Buttons.SubjectiveButton<Playback>.Quick(this, _locFile.Get("Button_Test", "Test"), new ToolTip(_locFile.Get("Button_Test_Tip", "Test the sound"), 200), t => t.Play(1, 1)));

        }
    }
}
