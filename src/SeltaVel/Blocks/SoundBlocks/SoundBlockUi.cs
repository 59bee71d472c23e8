/*
 * Builds the settings window for a sound block. Clamped sliders set the hearing distances and the
 * repeat interval, and two more sliders come from named parameters. A text field holds the sound
 * source: a GUID, a hash code, or a file URL. Play and stop buttons dim to grey when they have
 * nothing to act on. Each widget reads and writes the block's SoundBlockData through getter and
 * setter lambdas, except the buttons, which call the block itself.
 */
namespace SeltaVel.Blocks.SoundBlocks
{
	using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Consoles.Getters;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
    using SeltaVel.Ui.Consoles.Segments;
    using SeltaVel.Ui.Tips;
    using SeltaVel.Core.Serialisation.Parameters.Prototypes;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using UnityEngine;

	public class SoundBlockUi : ConsoleUi<SoundBlock>
	{
		public SoundBlockUi(SoundBlock focus) : base(focus)
		{
		}


		public static ILocFile _locFile = Loc.GetFile("Decor_SoundBlockUI");


		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// The CentralRectangle takes 0.4 of the screen in each direction, so the window scales
			// with resolution rather than using fixed pixels.
			ConsoleWindow consoleWindow = base.NewWindow(0, _locFile.Get("WindowTitle", "Sound block"), new CentralRectangle(0.4f, 0.4f));
			consoleWindow.DisplayTextPrompt = false;
			ScreenSegmentTable screenSegmentTable = consoleWindow.Screen.CreateTableSegment(2, 4);
			screenSegmentTable.SqueezeTable = false;
			// Sets the distance within which the sound plays at full volume, from 0 to 200 m in 1
			// m steps. The label is rebuilt from Volumes.Lower, so dragging to 50 shows "Distance
			// for max volume 50 m".
			screenSegmentTable.AddInterpretter(new SubjectiveFloatClampedWithBar<SoundBlockData>(M.m<SoundBlockData>(0f), M.m<SoundBlockData>(200f), M.m<SoundBlockData>((SoundBlockData I) => I.Volumes.Lower), M.m<SoundBlockData>(1f), this._focus.Data, M.m<SoundBlockData>((SoundBlockData I) => _locFile.Format("Bar_MaxVolume", "Distance for max volume {0} m", I.Volumes.Lower)), delegate(SoundBlockData I, float f)
			{
				I.Volumes.Lower = f;
			}, null, M.m<SoundBlockData>(new ToolTip(_locFile.Get("Bar_MaxVolume_Tip", "Set the distance below which the sound will have maximum volume"), 200f))));
			// Sets the distance beyond which the sound is no longer audible, from 0 to 500 m in 1
			// m steps. It writes Volumes.Upper, independently of the slider above.
			screenSegmentTable.AddInterpretter(new SubjectiveFloatClampedWithBar<SoundBlockData>(M.m<SoundBlockData>(0f), M.m<SoundBlockData>(500f), M.m<SoundBlockData>((SoundBlockData I) => I.Volumes.Upper), M.m<SoundBlockData>(1f), this._focus.Data, M.m<SoundBlockData>((SoundBlockData I) => _locFile.Format("Bar_MinVolume", "Distance for min volume {0} m", I.Volumes.Upper)), delegate(SoundBlockData I, float f)
			{
				I.Volumes.Upper = f;
			}, null, M.m<SoundBlockData>(new ToolTip(_locFile.Get("Bar_MinVolume_Tip", "Set the distance above which the sound will no longer be audible"), 200f))));
			// Sets the repeat interval from 0 to 60 s in 0.01 s steps. The setter writes through
			// RepeatTicker.Us, unlike the two distance setters, which assign plain fields.
			screenSegmentTable.AddInterpretter(new SubjectiveFloatClampedWithBar<SoundBlockData>(M.m<SoundBlockData>(0f), M.m<SoundBlockData>(60f), M.m<SoundBlockData>((SoundBlockData I) => I.RepeatTicker), M.m<SoundBlockData>(0.01f), this._focus.Data, M.m<SoundBlockData>((SoundBlockData I) => _locFile.Format("Bar_RepeatTime", "Repeat time {0} s", I.RepeatTicker)), delegate(SoundBlockData I, float f)
			{
				I.RepeatTicker.Us = f;
			}, null, M.m<SoundBlockData>(new ToolTip(_locFile.Get("Bar_RepeatTime_Tip", "Set the minimum time between plays of the sound"), 200f))));
			// These two sliders get their parameter only as a name string, returned whatever
			// instance is passed. The compiler therefore won't flag a mismatch if that name
			// changes.
			screenSegmentTable.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(Quick.Slider<SoundBlockData>(this._focus.Data, (SoundBlockData I) => "DopplerLevel", null));
			screenSegmentTable.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(Quick.Slider<SoundBlockData>(this._focus.Data, (SoundBlockData I) => "VolumeMultiplier", null));
			ScreenSegmentTable urlTable = consoleWindow.Screen.CreateTableSegment(1, 4);
			urlTable.SqueezeTable = false;
			// The 20-pixel gap sets the source field apart from the sliders above it.
			urlTable.SpaceAbove = 20f;
			// The identity converter passes the typed text through unchanged. The last callback
			// returns null for every string. Entries follow the three forms listed in the tooltip.
			urlTable.AddInterpretter(new TextInput<SoundBlockData>(this._focus.Data, M.m<SoundBlockData>((SoundBlockData I) => I.Url.Us), M.m<SoundBlockData>(_locFile.Get("Input_Url/#Code/Guid", "GUID/#CODE/File URL")), M.m<SoundBlockData>(new ToolTip(_locFile.Get("Input_Url/#Code/Guid_Tip", "a) the GUID of an AudioclipDefinition.\nb) The hashcode of an AutioclipDefinition.\nc) the URL of a sound file. Should be in .wav file format (file (ex: file://C:\\MySounds\\Audio.wav) but others probably work fine too."), 200f)), delegate(SoundBlockData I, string s)
			{
				I.Url.Us = s;
			}, null, (string s) => s, (SoundBlockData I, string s) => null));
			ScreenSegmentTable playbackTable = consoleWindow.Screen.CreateTableSegment(2, 1);
			SubjectiveButton<SoundBlock> playButton = playbackTable.AddInterpretter(SubjectiveButton<SoundBlock>.Quick(this._focus, _locFile.Get("Button_PlaySound", "Play sound"), new ToolTip(_locFile.Get("Button_PlaySound_Tip", "Play sound"), 200f), delegate(SoundBlock I)
			{
				I.PlayNow();
			}));
			// Both colours of the play button come from HasSound, so the button goes grey while
			// the block has no sound loaded.
			playButton.Color = M.m<SoundBlock>((SoundBlock I) => I.HasSound ? Color.white : Color.grey);
			playButton.TextColor = M.m<SoundBlock>((SoundBlock I) => I.HasSound ? Color.white : Color.grey);
			SubjectiveButton<SoundBlock> stopButton = playbackTable.AddInterpretter(SubjectiveButton<SoundBlock>.Quick(this._focus, _locFile.Get("Button_StopSound", "Stop sound"), new ToolTip(_locFile.Get("Button_StopSound_Tip", "Stop sound"), 200f), delegate(SoundBlock I)
			{
				I.Stop();
			}));
			// The stop button follows IsPlaying instead, so it shows white only while a sound is
			// actually playing.
			stopButton.Color = M.m<SoundBlock>((SoundBlock I) => I.IsPlaying ? Color.white : Color.grey);
			stopButton.TextColor = M.m<SoundBlock>((SoundBlock I) => I.IsPlaying ? Color.white : Color.grey);
			return consoleWindow;
		}
	}
}
