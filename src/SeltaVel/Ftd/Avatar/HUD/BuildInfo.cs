using SeltaVel.Core.Displayer;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Drawing.Filters;
using SeltaVel.Core.Engines;
using SeltaVel.Core.FilePaths;
using SeltaVel.Editor.Blueprints.Templates.Xml;
using SeltaVel.Editor.Displayer;
using SeltaVel.Ftd.Planets;
using SeltaVel.Game;
using SeltaVel.GUIs.Autocompletion.Labels;
using SeltaVel.GUIs.Autocompletion.Labels.CompleteWithScore;
using SeltaVel.GUIs.Autocompletion.MenuControls;
using SeltaVel.Ui.Consoles.Console1.Backdrops;
using SeltaVel.Ui.Consoles.GetTypes;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.HUD
{
    /// <summary>
    /// Records one build action: the name of the item and whether it was added or removed.
    /// </summary>
    public class BuildInfo
    {
	      public enumAddRemove AddRemove;

	      public string ItemName;

	      public BuildInfo(string itemName, enumAddRemove action)
	      {
		    this.AddRemove = action;
		    this.ItemName = itemName;
	      }
    }
}
