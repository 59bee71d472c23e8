// Replacement for the framework's DropDownMenu, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Layouts.DropDowns
{
	/// <summary>A drop-down about a subject: it holds its items, and the chosen one is the item whose test the subject passes.
	/// Null items (callers leave them for entries that are not there) are skipped.</summary>
	public class DropDownMenu<T>
	{
		public readonly List<DropDownMenuItem<T>> Items = new List<DropDownMenuItem<T>>();

		public GUIStyle BoxStyle;

		public GUIStyle ListStyle;

		public bool Open;

		public DropDownMenu()
		{
		}

		public DropDownMenu(GUIStyle boxStyle, GUIStyle listStyle)
		{
			BoxStyle = boxStyle;
			ListStyle = listStyle;
		}

		public void SetItems(params DropDownMenuItem<T>[] items)
		{
			Items.Clear();
			if (items != null)
			{
				Items.AddRange(items);
			}
		}

		/// <summary>The item the subject has chosen, or null.</summary>
		public DropDownMenuItem<T> SelectedItem(T subject)
		{
			return Items.Find(i => i != null && i.IsSelectedFunction != null && i.IsSelectedFunction(subject));
		}

		/// <summary>Shows the list for the subject, each item a toggle of its name, on for the chosen item, whose click
		/// calls its selection, and returns the chosen item's name.</summary>
		public string List(T subject, bool horizontal = false)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				if (Items[i] == null)
				{
					continue;
				}
				bool chosen = Items[i].IsSelectedFunction != null && Items[i].IsSelectedFunction(subject);
				if (GUILayout.Toggle(chosen, Items[i].Name) != chosen && Items[i].SelectFn != null)
				{
					Items[i].SelectFn(subject);
				}
			}
			DropDownMenuItem<T> item = SelectedItem(subject);
			return item == null ? "" : item.Name;
		}

		/// <summary>Chooses the item at an index for the subject.</summary>
		public void Select(int index, T subject)
		{
			if (index >= 0 && index < Items.Count && Items[index].SelectFn != null)
			{
				Items[index].SelectFn(subject);
			}
		}
	}
}
