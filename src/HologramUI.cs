/*
 * Builds the console interface for a hologram projector. The main window has on/off and
 * block-display toggles, placement sliders and two tables of slope choices; a second configuration
 * window has hologram and text tabs. Most controls bind straight to the projector's HoloData and
 * are hidden while the hologram is off. Slope names and enum values are kept in parallel arrays,
 * so a toggle's index maps to both its label and the slope it selects.
 */
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;

public class HologramUI : ConsoleUi<HologramProjector>
{
	public HologramUI(HologramProjector focus) : base(focus)
	{
		// The array is sized from the enum but filled at indexes 0 to 14, so the Slopes enum needs
		// exactly fifteen values for every label to be set without an index error.
		this._slopesNames = new string[Enum.GetValues(typeof(Slopes)).Length];
		this._slopesNames[0] = "Slope 4m";
		this._slopesNames[1] = "Slope 3m";
		this._slopesNames[2] = "Slope 2m";
		this._slopesNames[3] = "Slope 1m";
		this._slopesNames[4] = "DownSlope 2m";
		this._slopesNames[5] = "DownSlope 3m";
		this._slopesNames[6] = "DownSlope 4m";
		this._slopesNames[7] = "Block";
		this._slopesNames[8] = "NegDownSlope 4m";
		this._slopesNames[9] = "NegDownSlope 3m";
		this._slopesNames[10] = "NegDownSlope 2m";
		this._slopesNames[11] = "NegSlope 1m";
		this._slopesNames[12] = "NegSlope 2m";
		this._slopesNames[13] = "NegSlope 3m";
		this._slopesNames[14] = "NegSlope 4m";
		// Enum.GetValues returns values in ascending order of their underlying numbers, so the
		// names above must follow that order for index i to label the slope it applies.
		this._slopesValues = (Slopes[])Enum.GetValues(typeof(Slopes));
	}

	protected override ConsoleWindow BuildInterface(string suggestedName = "")
	{
		float margin = 0.01f;
		ConsoleWindow window = base.NewWindow(0, HologramUI._locFile.Get("WindowTitle", "Hologram Projector", true), new StandardFractional(margin, margin, 0.65f, 0.6f));
		window.DisplayTextPrompt = false;
		// The lambdas only return a name string; Quick.Toggle and Quick.Slider use it to choose
		// which HoloData value the control edits.
		window.Screen.CreateStandardSegment(InsertPosition.Imediately).AddInterpretter<SubjectiveToggle<Var<bool>>>(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Toggle<HoloData>(this._focus.HoloData, (HoloData I) => "IsOn"));
		window.Screen.CreateStandardSegment(InsertPosition.Imediately).AddInterpretter<SubjectiveToggle<Var<bool>>>(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Toggle<HoloData>(this._focus.HoloData, (HoloData I) => "IsBlockDisplayed"));
		ScreenSegmentAbstract segment = window.Screen.CreateStandardSegment(InsertPosition.Imediately);
		// This segment and the later segments and tables are shown only while the hologram is on;
		// the two toggles above stay visible, so the hologram can be turned back on.
		segment.SetConditionalDisplay(() => this._focus.HoloData.IsOn);
		segment.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider<HoloData>(this._focus.HoloData, (HoloData I) => "Range", null));
		segment.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider<HoloData>(this._focus.HoloData, (HoloData I) => "RightShift", null));
		segment.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider<HoloData>(this._focus.HoloData, (HoloData I) => "UpShift", null));
		segment.AddInterpretter<SeltaVel.Ui.Consoles.Interpretters.Blank>(new SeltaVel.Ui.Consoles.Interpretters.Blank());
		ScreenSegmentTable screenSegmentTable = window.Screen.CreateTableSegment(4, 6);
		screenSegmentTable.SetConditionalDisplay(() => this._focus.HoloData.IsOn);
		screenSegmentTable.SqueezeTable = false;
		screenSegmentTable.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
		screenSegmentTable.NameWhereApplicable = HologramUI._locFile.Get("Table_ElevationSlope", "Elevation slope", true);
		for (int i = 0; i < this._slopesNames.Length; i++)
		{
			screenSegmentTable.AddInterpretter<SubjectiveToggle<int>>(SubjectiveToggle<int>.Quick(i, this._slopesNames[i], new ToolTip(HologramUI._locFile.Get("Table_ElevationSlope_Tip", "Set elevation slope", true), 200f), delegate(int I, bool t)
			{
				this._focus.SetElevationSlope(this._slopesValues[I]);
			}, (int I) => this._focus.CurrentElevationSlope == this._slopesValues[I]));
		}
		// The same variable is reused for an azimuth table that mirrors the elevation table but
		// calls SetAzimuthSlope.
		screenSegmentTable = window.Screen.CreateTableSegment(4, 6);
		screenSegmentTable.SetConditionalDisplay(() => this._focus.HoloData.IsOn);
		screenSegmentTable.SqueezeTable = false;
		screenSegmentTable.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
		screenSegmentTable.NameWhereApplicable = HologramUI._locFile.Get("Table_AzimuthSlope", "Azimuth slope", true);
		for (int j = 0; j < this._slopesNames.Length; j++)
		{
			screenSegmentTable.AddInterpretter<SubjectiveToggle<int>>(SubjectiveToggle<int>.Quick(j, this._slopesNames[j], new ToolTip(HologramUI._locFile.Get("Table_AzimuthSlope_Tip", "Set azimuth slope", true), 200f), delegate(int I, bool t)
			{
				this._focus.SetAzimuthSlope(this._slopesValues[I]);
			}, (int I) => this._focus.CurrentAzimuthSlope == this._slopesValues[I]));
		}
		segment = window.Screen.CreateStandardSegment(InsertPosition.Imediately);
		segment.SetConditionalDisplay(() => this._focus.HoloData.IsOn);
		segment.AddInterpretter<SeltaVel.Ui.Consoles.Interpretters.Blank>(new SeltaVel.Ui.Consoles.Interpretters.Blank());
		segment.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider<HoloData>(this._focus.HoloData, (HoloData I) => "Rotation", null));
		segment.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider<HoloData>(this._focus.HoloData, (HoloData I) => "Elevation", null));
		segment.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider<HoloData>(this._focus.HoloData, (HoloData I) => "Azimuth", null));
		// The fractional layout puts the main window at the left and this one from 0.7 across. Its
		// width of 0.3 - 0.01 = 0.29 leaves the same 0.01 margin at the right edge.
		ConsoleWindow consoleWindow = base.NewWindow(1, HologramUI._locFile.Get("Window_Configuration", "Configuration", true), new StandardFractional(0.7f, margin, 0.3f - margin, 0.6f));
		consoleWindow.DisplayTextPrompt = false;
		SuperScreen[] screens = new SuperScreen[]
		{
			new HologramTab(consoleWindow, this._focus),
			new TextTab(consoleWindow, this._focus)
		};
		consoleWindow.SetMultipleTabs(screens);
		// Only the main window is returned; the configuration window is created through NewWindow
		// with index 1.
		return window;
	}

	static HologramUI()
	{
		ILocFile locFile = Loc.GetFile("Decor_HologramProjectorUI");
		HologramUI._locFile = locFile;
	}

	public static ILocFile _locFile;

	/// <summary>
	/// Labels for each slope toggle, indexed the same way as _slopesValues.
	/// </summary>
	private string[] _slopesNames = null;

	private Slopes[] _slopesValues = null;
}
