/*
 * Builds the settings window for an anti-missile cannon controller. The constructor fills a
 * target-type dropdown once, and BuildInterface lays out controls that read and write the
 * controller's Data and AmData settings objects. The window has three parts: a first segment with
 * the priority equation image, bracket bars and sliders; a second segment with the diameter
 * multiplier and the dropdown; and a table holding copy and paste buttons. Every visible string
 * comes from the shared localisation file loaded in the static constructor, with an English
 * default passed next to each key.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Ai.WeaponControl
{
	public class AntiMissileUi : ConsoleUi<AntiMissileCannonController>
	{
		static AntiMissileUi()
		{
			// This runs after the static initialiser that sets _locFile to null, so the file
			// loaded here is the value every instance sees.
			AntiMissileUi._locFile = Localisation.Loc.GetFile("AI_AntiMissileUI");
		}

		public AntiMissileUi(AntiMissileCannonController focus) : base(focus)
		{
			// The _targetTypeDropdown field initialiser has already run by this point, so the menu
			// exists. Its item values 0, 1 and 2 are what the dropdown in BuildInterface compares
			// with and writes into TargetType.
			this._targetTypeDropdown.SetItems(new DropDownMenuAltItem<int>[]
			{
				new DropDownMenuAltItem<int>
				{
					Name = AntiMissileUi._locFile.Get("Option_TargetAllProjectiles", "Target all projectile types", true),
					ObjectForAction = 0
				},
				new DropDownMenuAltItem<int>
				{
					Name = AntiMissileUi._locFile.Get("Option_TargetMissiles", "Target missiles only", true),
					ObjectForAction = 1
				},
				new DropDownMenuAltItem<int>
				{
					Name = AntiMissileUi._locFile.Get("Option_TargetShells", "Target CRAM shells only", true),
					ObjectForAction = 2
				}
			});
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow result = base.NewWindow(0, AntiMissileUi._locFile.Get("WindowTitle", "Anti Missile Cannon Controller UI", true), new ScaledRectangle(10f, 10f, 500f, 750f));
			result.DisplayTextPrompt = false;
			ScreenSegmentStandard screenSegmentStandard = result.Screen.CreateStandardSegment(InsertPosition.AfterTextPrompt);
			screenSegmentStandard.AddInterpretter<TextureDisplayScaled>(new TextureDisplayScaled(M.m<Texture2D>(AntiMissileCannonController.m_EquationTexture), 2.9f, M.m(new ToolTip(AntiMissileUi._locFile.Get("Texture_Equation_Tip", "The equation that determines the priority of a missile", true)))));
			// Range bracket, fire rate and priority bind to the Data object, and the other
			// controls bind to AmData. Each lambda returns the setting's name as a string rather
			// than reading a value from its argument.
			screenSegmentStandard.AddInterpretter(Quick.DoubleNubBar<WcData>(this._focus.Data, (WcData x) => "RangeBracket", null));
			screenSegmentStandard.AddInterpretter(Quick.DoubleNubBar<AntiMissileData>(this._focus.AmData, (AntiMissileData x) => "AltitudeBracket", null));
			screenSegmentStandard.AddInterpretter(Quick.DoubleNubBar<AntiMissileData>(this._focus.AmData, (AntiMissileData x) => "DiameterBracket", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderNub<WcData>(this._focus.Data, (WcData x) => "MaximumFireRate", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderNub<AntiMissileData>(this._focus.AmData, (AntiMissileData x) => "a", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderNub<AntiMissileData>(this._focus.AmData, (AntiMissileData x) => "b", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderNub<AntiMissileData>(this._focus.AmData, (AntiMissileData x) => "c", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderNub<AntiMissileData>(this._focus.AmData, (AntiMissileData x) => "d", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderNub<AntiMissileData>(this._focus.AmData, (AntiMissileData x) => "e", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderNub<AntiMissileData>(this._focus.AmData, (AntiMissileData x) => "f", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderNub<AntiMissileData>(this._focus.AmData, (AntiMissileData x) => "g", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderNub<AntiMissileData>(this._focus.AmData, (AntiMissileData x) => "h", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderNub<AntiMissileData>(this._focus.AmData, (AntiMissileData x) => "i", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderNub<AntiMissileData>(this._focus.AmData, (AntiMissileData x) => "j", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderInt<WcData>(this._focus.Data, (WcData x) => "Priority", null));
			result.Screen.CreateSpace(40);
			ScreenSegmentStandard targetTypeSegment = result.Screen.CreateStandardSegment(InsertPosition.AfterTextPrompt);
			targetTypeSegment.AddInterpretter(Quick.SliderNub<AntiMissileData>(this._focus.AmData, (AntiMissileData x) => "DiameterMultiplier", null));
			// The selection test and the setter both work on the integer form of TargetType. If it
			// holds 1, only the missiles-only item matches as selected, and picking the
			// shells-only item writes 2 into TargetType.Us.
			targetTypeSegment.AddInterpretter(new DropDown<AntiMissileData, int>(this._focus.AmData, this._targetTypeDropdown, (AntiMissileData I, int b) => (int)I.TargetType == b, delegate(AntiMissileData I, int b)
			{
				I.TargetType.Us = b;
			}));
			result.Screen.CreateSpace(0);
			ScreenSegmentTable screenSegmentTable = result.Screen.CreateTableSegment(2, 1);
			screenSegmentTable.SqueezeTable = false;
			screenSegmentTable.AddInterpretter(Button.Quick(AntiMissileUi._locFile.Get("Button_Copy", "Copy", true), new ToolTip(AntiMissileUi._locFile.Get("Button_Copy_Tip", "Copy all settings to the clipboard", true)), delegate
			{
				// Hands the controller itself to RootCopyPaster, then beeps as confirmation.
				RootCopyPaster.Copy<AntiMissileCannonController>(this._focus);
				GUISoundManager.GetSingleton().PlayBeep();
			}));
			// The paste button fades out whenever the same readiness check fails, so its look
			// matches whether a click would paste.
			screenSegmentTable.AddInterpretter(SubjectiveButton<AntiMissileCannonController>.Quick(this._focus, AntiMissileUi._locFile.Get("Button_Paste", "Paste", true), new ToolTip(AntiMissileUi._locFile.Get("Button_Paste_Tip", "Paste all settings from the clipboard to this controller", true)), delegate(AntiMissileCannonController I)
			{
				// Paste and its beep happen only when RootCopyPaster reports it is ready for this
				// controller; otherwise the click does nothing.
				if (RootCopyPaster.ReadyToPaste<AntiMissileCannonController>(I))
				{
					RootCopyPaster.Paste<AntiMissileCannonController>(I);
					GUISoundManager.GetSingleton().PlayBeep();
				}
			})).FadeOut = M.m<AntiMissileCannonController>((AntiMissileCannonController I) => !RootCopyPaster.ReadyToPaste<AntiMissileCannonController>(this._focus));
			return result;
		}

		/// <summary>
		/// Created with each instance before the constructor body fills it, and passed to the
		/// dropdown in every window BuildInterface makes.
		/// </summary>
		private DropDownMenuAlt<int> _targetTypeDropdown = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);

		/// <summary>
		/// Public, static and shared by every instance; it is null only until the static
		/// constructor replaces it.
		/// </summary>
		public static ILocFile _locFile = null;
	}
}
