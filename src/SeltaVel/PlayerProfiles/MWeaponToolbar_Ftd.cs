/*
 * Keeps the player's weapon toolbar as ten slots of character items, stored by component GUID and
 * resolved to item definitions. Slot keys are resolved through the modding container in
 * GetItemsFromKeys. A new profile has two default items seeded before base post-load handling
 * runs. SetToolbarSlot keeps key and item in step and notifies the held-item interface when the
 * selected slot changes. GetActiveSkill filters out designer-only items unless the full designer
 * is enabled.
 */
using System;
using System.Linq;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Avatar.Items;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using Headers = SeltaVel.Ftd.Planets.Instances.Headers;

namespace SeltaVel.PlayerProfiles
{
	public class MWeaponToolbar_Ftd : MToolbar_Abstract<Guid, CharacterItemDefinition>
	{
		public bool IsEquipped(CharacterItemDefinition skill)
		{
			return ToolbarItems.Any((CharacterItemDefinition t) => t == skill);
		}

		protected override void GetItemsFromKeys()
		{
			ModificationComponentContainerCharItem cic = Configured.i.Get<ModificationComponentContainerCharItem>();
			// Without the container no key can be resolved, so the current items are left as they
			// are.
			if (cic == null)
			{
				return;
			}
			for (int i = 0; i < 10; i++)
			{
				// An empty key, or a GUID the container no longer knows, leaves the slot null.
				if (ToolbarKeys[i] != Guid.Empty)
				{
					CharacterItemDefinition x;
					if (cic.Find(ToolbarKeys[i], out x))
					{
						ToolbarItems[i] = x;
					}
					else
					{
						ToolbarItems[i] = null;
					}
				}
				else
				{
					ToolbarItems[i] = null;
				}
			}
		}

		public override void PostLoad(LoadStatus loadStatus)
		{
			if (loadStatus == LoadStatus.NewPlayer)
			{
				// The keys are set before base.PostLoad so that its processing already sees the
				// seeded slots.
				AdvLogger.LogInfo("Detected new profile so adding SMG and Binoculars");
				base.ToolbarKeys[0] = new Guid("975f72e5-6b75-4761-836c-9d09b925fd48"); //SMG
				base.ToolbarKeys[1] = new Guid("1b587ed2-253d-41bc-bb81-d6eaa485be0e"); //Binoculars
			}
			base.PostLoad(loadStatus);
		}

		public MWeaponToolbar_Ftd()
		{
			base.SelectedSlot = 0;
		}

		protected override bool CheckAssign(int i, out CharacterItemDefinition toAssign, out Guid guidToAssign)
		{
			throw new NotImplementedException("The weapon tool bar does not function like this...");
		}

		protected override bool Select(CharacterItemDefinition item)
		{
			throw new NotImplementedException("The weapon tool bar does not function like this..");
		}

		protected override string FilenameAndExtension => "profile.weapontoolbar";

		public void SetToolbarSlot(int i, CharacterItemDefinition skill)
		{
			if (ToolbarItems[i] != skill)
			{
				// SkillChanged fires before the swap and SkillAdded after it, and only when the
				// slot changed is the selected one and an item interface exists.
				if (cItem.itemInterface != null && i == base.SelectedSlot)
				{
					cItem.itemInterface.SkillChanged();
				}
				ToolbarItems[i] = skill;
				// A null skill is stored as Guid.Empty, which GetItemsFromKeys turns back into an
				// empty slot.
				base.ToolbarKeys[i] = skill?.ComponentId.Guid ?? Guid.Empty;
				if (cItem.itemInterface != null && i == base.SelectedSlot)
				{
					cItem.itemInterface.SkillAdded();
				}
			}
		}

		/// <summary>
		/// Get the selected item unless it is designer only and the full designer is not enabled
		/// </summary>
		public CharacterItemDefinition GetActiveSkill()
		{
			if (!SelectionPossible) return null;
			var selected = ToolbarItems[SelectedSlot];
			if (selected != null && 
			    selected.DesignerOnly && 
			    InstanceSpecification.i.Header.CommonSettings.DesignerOptions != Headers.DesignerOptions.FullDesigner)
			{
				return null;
			}
			return selected;
		}
	}
}
