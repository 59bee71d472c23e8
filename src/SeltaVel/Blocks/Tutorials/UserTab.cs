/*
 * Shows each of the spawner block's packages as a clickable image, with its description in a
 * tooltip, and spawns the package that is clicked. Selecting the tab rebuilds the screen, so the
 * list matches the block's current packages. A successful spawn closes the window; a failed one
 * plays a failure sound.
 */
using System;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.UrlLoading;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Tutorials
{
	public class UserTab : SuperScreen<UsefulSpawnerBlock>
	{
		public static ILocFile _locFile;

		public UserTab(ConsoleWindow window, UsefulSpawnerBlock focus) : base(window, focus)
		{
			this.Name = new Content(_locFile.Get("Section_Spawnomatic", "Spawn-o-matic", true), new ToolTip(_locFile.Get("Section_Spawnomatic_Tip", "Spawn things using this tab", true), 200f));
		}

		public override Action OnSelectTab
		{
			get
			{
				return new Action(this.RebuildScreenOnly);
			}
		}

		public override void Build()
		{
			base.Build();
			ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(2, 10);
			screenSegmentTable.SqueezeTable = false;
			screenSegmentTable.eTableOrder = ScreenSegmentTable.TableOrder.RowFirst;
			screenSegmentTable.FillMargin = 0;
			screenSegmentTable.SpaceAbove = 30f;
			screenSegmentTable.SpaceBelow = 30f;
			screenSegmentTable.RowDrawingGap = 0f;
			for (int i = 0; i < this._focus.DataPackets.Packages.Count; i++)
			{
				// Declared inside the loop, so each click handler and image getter captures its
				// own package rather than the last one.
				SpawnPackage package = this._focus.DataPackets.Packages[i];
				// The texture is read through a lambda each time it is drawn, so an image that
				// finishes downloading after the build still appears.
				screenSegmentTable.AddInterpretter<TextureDisplayLayout>(new TextureDisplayLayout(M.m<Texture2D>(() => package.ImageObject.Asset), M.m(new ToolTip(UserTab._locFile.Format("Display_NleftClick", "{0}\n\n<color=orange>Left click to spawn.</color>\n<color=magenta>Right click to spawn without signposts or annotations.</color>", new object[]
				{
					package.Description.Us
				}), 300f)))
				{
					OnClick = delegate(InputType clickType)
					{
						// The click type is passed on, so left and right clicks can spawn
						// differently, as the tooltip describes.
						if (this._focus.SpawnThisPacket(package, clickType))
						{
							base.Window.CloseWindow();
							return;
						}
						GUISoundManager.GetSingleton().PlayFailure();
					}
				});
			}
		}

		static UserTab()
		{
			UserTab._locFile = Loc.GetFile("Tutorial_UsefulSpawnerBlock_UserTab");
		}
	}
}
