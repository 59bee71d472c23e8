// Replacement for the framework's DropDownMenuAlt, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Layouts.DropDowns
{
	/// <summary>A drop-down: it holds its items and which one is chosen. Null items are skipped.</summary>
	public class DropDownMenuAlt<T>
	{
		public readonly List<DropDownMenuAltItem<T>> Items = new List<DropDownMenuAltItem<T>>();

		public TextAnchor Alignment;

		public int SelectedIndex = -1;

		public bool Open;

		public DropDownMenuAlt(TextAnchor alignment = TextAnchor.MiddleLeft)
		{
			Alignment = alignment;
		}

		public int ItemCount
		{
			get { return Items.Count; }
		}

		public DropDownMenuAltItem<T> SelectedItem
		{
			get { return SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null; }
		}

		public void SetItems(params DropDownMenuAltItem<T>[] items)
		{
			Items.Clear();
			if (items != null)
			{
				Items.AddRange(items);
			}
			if (SelectedIndex >= Items.Count)
			{
				SelectedIndex = -1;
			}
		}

		public void SetItems(IEnumerable<DropDownMenuAltItem<T>> items)
		{
			SetItems(new List<DropDownMenuAltItem<T>>(items).ToArray());
		}

		/// <summary>Marks the item that the test picks as chosen and shows each item as a toggle of its name, on for the
		/// chosen one, whose click chooses it.</summary>
		public void List(Func<T, bool> isSelected, Action<T> onSelect, params GUILayoutOption[] options)
		{
			UpdateSelection(isSelected);
			for (int i = 0; i < Items.Count; i++)
			{
				if (Items[i] != null && GUILayout.Toggle(i == SelectedIndex, Items[i].Name, options) != (i == SelectedIndex))
				{
					Select(i, onSelect);
				}
			}
		}

		public void UpdateSelection(Func<T, bool> isSelected)
		{
			if (isSelected == null)
			{
				return;
			}
			SelectedIndex = Items.FindIndex(i => i != null && isSelected(i.ObjectForAction));
		}

		/// <summary>Chooses the item at an index and hands its object to the action.</summary>
		public void Select(int index, Action<T> onSelect)
		{
			if (index < 0 || index >= Items.Count)
			{
				return;
			}
			SelectedIndex = index;
			if (onSelect != null)
			{
				onSelect(Items[index].ObjectForAction);
			}
		}

		public bool RunSelectOnInvalidIndex = true;

		public Action OnOpen;
	}
}
