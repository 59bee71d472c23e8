/*
 * Block that shows up to three configurable texts in its hover tooltip and opens a settings
 * interface on its secondary action. The texts come from Data, and the labels come from a
 * localisation file loaded once by the static constructor.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Tutorials
{
	public class TextBlock : Block
	{
		public static ILocFile _locFile;

		public TextBlockData Data { get; set; } = new TextBlockData(0u);

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			// When all three texts are empty, the tooltip falls back to a localised generic title.
			// Otherwise Text0 becomes the title, and Data's subtitle and body are added only when
			// they are non-empty.
			if (Data.Text0.Us.Length == 0 && Data.Text1.Us.Length == 0 && Data.Text2.Us.Length == 0)
			{
				tip.SetSpecial(UniqueTipType.SpecialZeroSetting, new ProTipSegment_TitleSubTitle(TextBlock._locFile.Get("SpecialName", "Text block", true), TextBlock._locFile.Get("SpecialDescription", "Displays a configurable text in the tooltip", true)));
			}
			else
			{
				string subTitle = Data.GetSubTitle();
				if (Data.Text0.Us.Length > 0 || subTitle.Length > 0)
				{
					tip.SetSpecial(UniqueTipType.SpecialZeroSetting, new ProTipSegment_TitleSubTitle(Data.Text0.Us, subTitle));
				}
				string text = Data.GetText();
				if (text.Length > 0)
				{
					tip.Add(new ProTipSegment_Text(500, text), Position.Far);
				}
			}
			// This is added after both branches, so the configure hint always appears.
			tip.SetSpecial(UniqueTipType.SpecialFirstSetting, new ProTipSegment_TextAdjustableRight(500, TextBlock._locFile.Get("Tip_PressQToConfigure", "Press <<Q>> to configure settings", true)));
		}

		public override void Secondary(Transform T)
		{
			new TextBlockUi(this).ActivateGui(GuiActivateType.Reactivate);
		}

		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			MainConstruct.iBlockTypeStorage.TextBlocks.AddRemove(change, this);
		}

		static TextBlock()
		{
			TextBlock._locFile = global::SeltaVel.Localisation.Loc.GetFile("Tutorial_TextBlock");
		}
	}
}
