/*
 * Pairs an item name with an add-or-remove action; the constructor sets both once and they stay
 * public, writable fields.
 */
using SeltaVel.Core.Drawing;
using SeltaVel.Ftd.Planets;
using SeltaVel.Game;
using SeltaVel.Ui.Consoles.GetTypes;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.HUD
{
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
