/*
 * Builds the extra-configuration console tab for a propulsion block and lets one block's effects
 * setting be copied to the whole vehicle. Build lays out the rows top to bottom: yaw and pitch
 * sliders only when the block reports orientation support, then an effects toggle beside an
 * apply-to-all button. The button passes the block's main construct to SpreadEffects, which writes
 * the current toggle value into every effects-bearing block. Build ends by handing the screen to
 * the focused block's ExtraBuild for its own rows.
 */
using SeltaVel.Ftd.Constructs.Modules.All;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.BaseClasses
{
	public class CommonPropulsionExtraTab : SuperScreen<IExtraCommonPropulsionBlock>
	{
		public override Content Name
		{
			get
			{
				return new Content(CommonPropulsionExtraTab._locFile.Get("WindowTitle", "Extra configuration", true), new ToolTip(CommonPropulsionExtraTab._locFile.Get("WindowTitle_Tip", "Adjust the extra configuration about this propulsion", true), 200f));
			}
		}

		/// <summary>
		/// Walks the construct's alive and dead blocks by index from last to first and sets
		/// AllowEfects on each IHasEffects block. It then recurses into each subconstruct, so
		/// nested turrets and spinners get the same value. A null construct does nothing.
		/// </summary>
		public static void SpreadEffects(IAllConstructBlock C, bool allowEffects)
		{
			bool noConstruct = C == null;
			if (!noConstruct)
			{
				for (int i = C.AllBasicsRestricted.AliveAndDead.Blocks.Count - 1; i >= 0; i--)
				{
					IHasEffects hasEffects;
					bool blockHasEffects = (hasEffects = (C.AllBasicsRestricted.AliveAndDead.Blocks[i] as IHasEffects)) != null;
					if (blockHasEffects)
					{
						hasEffects.EffectToggle.AllowEfects.Us = allowEffects;
					}
				}
				foreach (SubConstruct subConstruct in C.AllBasicsRestricted.SubConstructList)
				{
					CommonPropulsionExtraTab.SpreadEffects(subConstruct, allowEffects);
				}
			}
		}

		public CommonPropulsionExtraTab(ConsoleWindow window, IExtraCommonPropulsionBlock focus) : base(window, focus)
		{
		}

		public override void Build()
		{
			ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = base.CreateStandardHorizontalSegment();
			bool supportsYawPitchAngle = ((IYawPitchAngle)this._focus).SupportsYawPitchAngle;
			// The orientation header and sliders appear only for blocks that report
			// SupportsYawPitchAngle; other blocks start directly with the effects section.
			if (supportsYawPitchAngle)
			{
				base.CreateHeader(CommonPropulsionExtraTab._locFile.Get("Header_Orientation", "Orientation", true), new ToolTip(CommonPropulsionExtraTab._locFile.Get("Header_Orientation_Tip", "Tweak the orientation of the propulsion", true), 200f), InsertPosition.AddConsecutive);
				screenSegmentStandardHorizontal = base.CreateStandardHorizontalSegment();
				screenSegmentStandardHorizontal.SqueezeSides = false;
				screenSegmentStandardHorizontal.AddInterpretter(Quick.SliderFromMiddle<EffectToggle>(this._focus.EffectToggle, (EffectToggle t) => "YawAngle", null));
				screenSegmentStandardHorizontal.AddInterpretter(Quick.SliderFromMiddle<EffectToggle>(this._focus.EffectToggle, (EffectToggle t) => "PitchAngle", null));
			}
			base.CreateHeader(CommonPropulsionExtraTab._locFile.Get("Header_Effects", "Special effects", true), new ToolTip(CommonPropulsionExtraTab._locFile.Get("Header_Effects_Tip", "Enable/disable the special effects for this block", true), 200f), InsertPosition.AddConsecutive);
			// A fresh segment after each header keeps its controls grouped under that header.
			screenSegmentStandardHorizontal = base.CreateStandardHorizontalSegment();
			screenSegmentStandardHorizontal.AddInterpretter(Quick.Toggle<EffectToggle>(this._focus.EffectToggle, (EffectToggle t) => "AllowEfects"));
			screenSegmentStandardHorizontal.AddInterpretter(Button.Quick(CommonPropulsionExtraTab._locFile.Get("Button_Apply", "Apply to all", true), CommonPropulsionExtraTab._locFile.Get("Button_Apply_Tip", "Apply particle option to all propulsion blocks on the vehicle", true), delegate
			{
				// The toggle value is read when the button is clicked, so whatever the toggle
				// shows at that moment is what gets spread.
				CommonPropulsionExtraTab.SpreadEffects(this._focus.MainConstruct, this._focus.EffectToggle.AllowEfects);
			})).WrapText = new bool?(false);
			// Block-specific controls are appended after the shared sections, so they always
			// appear below them.
			this._focus.ExtraBuild(this);
		}

		public static ILocFile _locFile = Loc.GetFile("Propulsion_ExtraTab");
	}
}
