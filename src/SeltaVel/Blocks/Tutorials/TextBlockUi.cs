/*
 * Builds the configuration window for a text block: one bottom-aligned segment holding three text
 * inputs bound to the block's TextBlockData. The title input reads and writes Text0 directly. The
 * subtitle and text inputs go through GetSubTitle/GetText and SetSubTitle/SetText, so showing them
 * folds any obsolete part-2 text into the main fields. The localisation file is loaded once in the
 * static constructor and shared by every instance.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.Blocks.Tutorials
{
    public class TextBlockUi : ConsoleUi<TextBlock>
    {
		static TextBlockUi()
		{
			TextBlockUi._locFile = Loc.GetFile( "Tutorial_TextBlockUI" );
		}

		public TextBlockUi( TextBlock focus ) : base( focus )
		{
		}

		protected override ConsoleWindow BuildInterface( string suggestedName = "" )
		{
			ConsoleWindow consoleWindow = base.NewWindow( 0, TextBlockUi._locFile.Get( "WindowTitle", "Text block configuration", true ), new StandardFractional( 0.01f, 0.01f, 0.95f, 0.95f ) );
			consoleWindow.DisplayTextPrompt = false;
			ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment( InsertPosition.BottomAligned );
			// Each TextInput is given the data object, a getter, a label, a tooltip and a setter;
			// the s => s lambda passes typed text through unchanged.
			screenSegmentStandard.AddInterpretter<TextInput<TextBlockData>>( new TextInput<TextBlockData>( this._focus.Data, M.m<TextBlockData>( (TextBlockData I) => I.Text0.Us ), M.m<TextBlockData>( (TextBlockData I) => TextBlockUi._locFile.Get( "Input_Title500Characters", "Title (500 characters)", true ) ), M.m<TextBlockData>( new ToolTip( TextBlockUi._locFile.Get( "Input_Title500Characters_Tip", "The title displayed in the tooltip", true ), 200f ) ), delegate(TextBlockData I, string s)
			{
				I.Text0.Us = s;
			}, null, (string s) => s, (TextBlockData I, string s) => null, new string[ 0 ] ) );
			// Subtitle and text use a wrapping text area because their fields hold up to 4000
			// characters, against 500 for the title.
			screenSegmentStandard.AddInterpretter<TextInput<TextBlockData>>( new TextInput<TextBlockData>( this._focus.Data, M.m<TextBlockData>( (TextBlockData I) => I.GetSubTitle() ), M.m<TextBlockData>( (TextBlockData I) => TextBlockUi._locFile.Get( "Input_SubTitle", "Sub title", true ) ), M.m<TextBlockData>( new ToolTip( TextBlockUi._locFile.Get( "Input_SubTitle_Tip", "The subtitle displayed in the tooltip (4000 characters)", true ), 200f ) ), delegate(TextBlockData I, string s)
			{
				I.SetSubTitle( s );
			}, null, (string s) => s, (TextBlockData I, string s) => null, new string[ 0 ] )
			{
				UseTextArea = true,
				WrapText = new bool?( true )
			} );
			screenSegmentStandard.AddInterpretter<TextInput<TextBlockData>>( new TextInput<TextBlockData>( this._focus.Data, M.m<TextBlockData>( (TextBlockData I) => I.GetText() ), M.m<TextBlockData>( (TextBlockData I) => TextBlockUi._locFile.Get( "Input_Text", "Text", true ) ), M.m<TextBlockData>( new ToolTip( TextBlockUi._locFile.Get( "Input_Text_Tip", "The extra text displayed in the tooltip (4000 characters)", true ), 200f ) ), delegate(TextBlockData I, string s)
			{
				I.SetText( s );
			}, null, (string s) => s, (TextBlockData I, string s) => null, new string[ 0 ] )
			{
				UseTextArea = true,
				WrapText = new bool?( true )
			} );
			return consoleWindow;
		}

		public static ILocFile _locFile;
	}
}
