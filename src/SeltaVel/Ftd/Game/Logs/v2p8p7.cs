/*
 * Registers the entries for release 2.8.7 through an Adder subclass that overrides only Version,
 * ReleaseDate and Pink. Pink makes two Add calls, both with ChangeType.Improved, and each is
 * followed by category and description strings in pairs. The refinery group and the loot group
 * stay in separate calls, although they share a ChangeType and Add accepts lists of different
 * lengths.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v2p8p7 : Adder
	{
		public override V Version
		{
			get { return new V(2, 8, 7); }
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 8, 31);
			}
		}

		public override void Pink()
		{
			// Six pairs, all in the "Refinery" category. The category string is repeated before
			// every description rather than given once for the group.
			Add(
				ChangeType.Improved,
				"Refinery",
				"Fuel refineries now convert raw materials to commodities that are globally gift-able to your forces in your territory (or neighboring territory) (not available during campaign battles). They can only operate when sitting on a 1 million material stockpile or greater", 
				"Refinery",
				"Avatar gifting of commodities from the global commodity store is now turned off by default. Press F5 to turn it on/off.",
				"Refinery",
				"Pressing 'Q' on a material storage container will gift global commodities into it as materials. Cannot be performed in campaign battles.",
				"Refinery",
				"Buttons added to fleet control options to gift 1k, 10k and 100k commodities to your forces in your territory (or neighboring). Cannot be performed in campaign battles.",
				"Refinery",
				"The 2.8.5 mechanic that refinery-forces acted as a large world-wide supply group has been de-activated now that they have this new function",
				"Refinery",
				"UI updated to display 'nearby' materials as well as 'commodities'"
				);
			// Four "Loot" pairs. The same pairing holds, so a new entry means adding a category
			// string and then a description string, in that order.
			Add(ChangeType.Improved,
				"Loot",
				"You now get material for destroying enemy material storage in combat",
				"Loot",
				"Scrapped enemy vehicle resource dumps now contain the material that was in them when they were scrapped",
				"Loot",
				"Killing things with avatar weapons e.g minigun adds to the commodity store (it has always added to the centralised team store in previous versions)",
				"Loot",
				"If you kill your own vehicles and have no storage capacity for the self-looted materials they'll go into / create local material dumps for you to pick up later"
				);
		}
	}
}
