/*
 * Builds a small console window for one BoomBlock. It holds sliders for explosion power and
 * radius, bound by property name to the block's BoomData, and a button that detonates the block
 * and closes the window.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion
{
	public class BoomBlockUi : ConsoleUi<BoomBlock>
	{
		static BoomBlockUi()
		{
			_locFile = Loc.GetFile("Modules_StandardExplosions_BoomBlockUI");
		}


		public BoomBlockUi(BoomBlock focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// The window uses a central rectangle of 0.4 by 0.2 and hides the text prompt.
			ConsoleWindow window = NewWindow(0, "", new CentralRectangle(0.4f, 0.2f));

			window.DisplayTextPrompt = false;

			var standard = window.Screen.CreateStandardSegment(InsertPosition.New);
			// The lambda returns the property name the slider binds to; range and step come from
			// that property's attribute in BoomData.
			standard.AddInterpretter(Quick.SliderInt(_focus.Data, x => "ExplosionPower", null));
			standard.AddInterpretter(Quick.SliderInt(_focus.Data, x => "ExplosionRadius", null));
			standard.AddInterpretter(SeltaVel.Ui.Consoles.Interpretters.Simple.Button.Quick(_locFile.Get("Button_Boom", "Boom!", true), new ToolTip(_locFile.Get("Button_Boom_Tip", "Detonate", true), 200f), delegate
			{
				// The block detonates before the window is closed.
				_focus.Boom();
				DeactivateGui();
			}));

			return window;
		}

		public static ILocFile _locFile;
	}
}
