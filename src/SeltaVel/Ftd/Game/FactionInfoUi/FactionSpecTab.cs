/*
 * Builds a console tab that presents one faction's lore. Its name is a localized, formatted label
 * carrying the faction's name, together with a tooltip. Build adds a horizontal segment holding
 * the faction's large emblem, scaled to keep its aspect ratio. It then adds a right-side segment
 * showing the faction description as text, labelled with the colour-tagged faction name. All
 * localized strings come from one file, loaded once in the static constructor and shared by every
 * instance.
 */
using SeltaVel.Core;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Game.FactionInfoUi
{
	public class FactionSpecTab : SuperScreen<ForceFleetFaction>
	{
		static FactionSpecTab()
		{
			// Loading the file in the static constructor makes it available before any instance
			// constructor formats the tab name.
			FactionSpecTab._locFile = Loc.GetFile("Game_FactionInfoUI_FactionSpecTab");
		}

		public FactionSpecTab(ConsoleWindow window, ForceFleetFaction focus) : base(window, focus)
		{
			base.Name = new Content(FactionSpecTab._locFile.Format("Tab_FactionLore", "<i>Faction lore:</i> {0}", new object[]
			{
				focus.FactionSpec.Name
			}), new ToolTip(FactionSpecTab._locFile.Get("Tab_FactionLore_Tip", "View the faction lore here", true), 200f), "factionLore");
		}

		public override void Build()
		{
			ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = base.CreateStandardHorizontalSegment();
			screenSegmentStandardHorizontal.SqueezeSides = true;
			Texture2D tex = this._focus.FactionSpec.Art.EmblemLarge;
			// The float casts keep the aspect ratio fractional: a 300 by 200 emblem gives 1.5,
			// where integer division would give 1.
			screenSegmentStandardHorizontal.AddInterpretter<TextureDisplayScaled>(new TextureDisplayScaled(M.m<UnityEngine.Texture2D>(tex), (float)tex.width / (float)tex.height, M.m<ToolTip>(new ToolTip(FactionSpecTab._locFile.Format("Image_EmblemOf_Tip", "The emblem of the {0}", new object[]
			{
				this._focus.FactionSpec.NameWithColorTags()
			}), 200f)))
			{
				WidthFactor = 0.5f
			});
			ScreenSegmentStandard screenSegmentStandard = base.CreateStandardSegment(InsertPosition.MenuRight);
			screenSegmentStandard.AddInterpretter<StringDisplay>(StringDisplay.Quick(this._focus.FactionSpec.Description.ToString(), FactionSpecTab._locFile.Format("Display_LoreOf", "The lore of the {0}", new object[]
			{
				this._focus.FactionSpec.NameWithColorTags()
			})));
		}

		public static ILocFile _locFile;
	}
}
