namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// A toolbar of ten slots kept in the profile. The keys of the slot items are saved; the items
	/// themselves are looked up from the keys after loading.
	/// </summary>
	public abstract class MToolbar_Abstract<TKey, TItem> : ProfileModule<MToolbar_Abstract<TKey, TItem>.InternalData> where TItem : class
	{
		public const int SlotCount = 10;

		/// <summary>
		/// The item in each slot, or null for an empty slot.
		/// </summary>
		public TItem[] ToolbarItems = new TItem[SlotCount];

		public TKey[] ToolbarKeys => Internal.ToolbarKeys;

		public int SelectedSlot
		{
			get { return Internal.SelectedSlot; }
			set { Internal.SelectedSlot = value; }
		}

		/// <summary>
		/// True while the selected slot is one of the toolbar's slots.
		/// </summary>
		public bool SelectionPossible => SelectedSlot >= 0 && SelectedSlot < SlotCount;

		/// <summary>
		/// Fills ToolbarItems from ToolbarKeys.
		/// </summary>
		protected abstract void GetItemsFromKeys();

		/// <summary>
		/// Acts on choosing the item; returns whether it could be chosen.
		/// </summary>
		protected abstract bool Select(TItem item);

		/// <summary>
		/// Says what item, and under which key, should go into slot i now.
		/// </summary>
		protected abstract bool CheckAssign(int i, out TItem toAssign, out TKey keyToAssign);

		public void SelectItem(int i)
		{
			if (i < 0 || i >= SlotCount || ToolbarItems[i] == null)
			{
				return;
			}
			if (Select(ToolbarItems[i]))
			{
				SelectedSlot = i;
			}
		}

		public void AssignItem(int i)
		{
			if (i < 0 || i >= SlotCount)
			{
				return;
			}
			TItem item;
			TKey key;
			if (CheckAssign(i, out item, out key))
			{
				ToolbarItems[i] = item;
				ToolbarKeys[i] = key;
			}
		}

		public override void PostLoad(LoadStatus loadStatus)
		{
			if (Internal.ToolbarKeys == null || Internal.ToolbarKeys.Length != SlotCount)
			{
				TKey[] keys = new TKey[SlotCount];
				if (Internal.ToolbarKeys != null)
				{
					for (int i = 0; i < SlotCount && i < Internal.ToolbarKeys.Length; i++)
					{
						keys[i] = Internal.ToolbarKeys[i];
					}
				}
				Internal.ToolbarKeys = keys;
			}
			GetItemsFromKeys();
		}

		public class InternalData
		{
			public TKey[] ToolbarKeys = new TKey[SlotCount];

			public int SelectedSlot;
		}
	}
}
