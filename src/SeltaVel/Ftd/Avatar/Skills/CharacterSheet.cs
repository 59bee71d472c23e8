using System.Collections.Generic;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.Ftd.Avatar.Skills
{
	/// <summary>
	/// What the character sheet shows and changes: the avatar's items and its ten-slot weapon
	/// toolbar, the fleet colours and flags, and the creator name. The item picked in the sheet is
	/// held here until it is put on a toolbar slot.
	/// </summary>
	public class CharacterSheet
	{
		public MCustomisation_Ftd CustomisationModule => ProfileManager.Instance.GetModule<MCustomisation_Ftd>();

		public MProgression_Ftd ProgressionModule => ProfileManager.Instance.GetModule<MProgression_Ftd>();

		public MWeaponToolbar_Ftd Toolbar => ProfileManager.Instance.GetModule<MWeaponToolbar_Ftd>();

		public ModificationComponentContainerCharItem Items => Configured.i.Get<ModificationComponentContainerCharItem>();

		/// <summary>
		/// Designer debug tools are offered only where the full designer is enabled.
		/// </summary>
		public bool AllowDebugItems => InstanceSpecification.i.Header.CommonSettings.DesignerOptions == DesignerOptions.FullDesigner;

		public CharacterItemDefinition SelectedItem { get; private set; }

		/// <summary>
		/// Picking the selected item again drops the selection.
		/// </summary>
		public void ItemSelected(CharacterItemDefinition item)
		{
			SelectedItem = SelectedItem == item ? null : item;
		}

		/// <summary>
		/// Takes the item off every toolbar slot that holds it.
		/// </summary>
		public void RemoveItem(CharacterItemDefinition item)
		{
			for (int i = 0; i < 10; i++)
			{
				if (Toolbar.ToolbarItems[i] == item)
				{
					Toolbar.SetToolbarSlot(i, null);
				}
			}
			if (SelectedItem == item)
			{
				SelectedItem = null;
			}
		}

		/// <summary>
		/// With an item selected the slot takes it (moving it from any other slot it held) and the
		/// selection ends; without one the slot is emptied.
		/// </summary>
		public void ToolbarClicked(int slot)
		{
			if (SelectedItem == null)
			{
				Toolbar.SetToolbarSlot(slot, null);
				return;
			}
			CharacterItemDefinition item = SelectedItem;
			for (int i = 0; i < 10; i++)
			{
				if (i != slot && Toolbar.ToolbarItems[i] == item)
				{
					Toolbar.SetToolbarSlot(i, null);
				}
			}
			Toolbar.SetToolbarSlot(slot, item);
			SelectedItem = null;
		}
	}
}
