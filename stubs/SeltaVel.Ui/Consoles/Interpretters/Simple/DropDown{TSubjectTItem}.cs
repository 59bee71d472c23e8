// Replacement for the framework's DropDown, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Simple
{
	/// <summary>A drop-down about a subject: the test marks the item matching the subject, choosing an item writes it to the subject.</summary>
	public class DropDown<TSubject, TItem> : SubjectiveInterpretter<TSubject>
	{
		public readonly DropDownMenuAlt<TItem> Menu;

		public Func<TSubject, TItem, bool> IsSelected;

		public Action<TSubject, TItem> OnSelect;

		public DropDown(TSubject subject, DropDownMenuAlt<TItem> menu, Func<TSubject, TItem, bool> isSelected, Action<TSubject, TItem> onSelect, params string[] keys) : base(subject, null, keys)
		{
			Menu = menu;
			IsSelected = isSelected;
			OnSelect = onSelect;
			Refresh();
		}

		public void Refresh()
		{
			if (IsSelected != null && Menu != null)
			{
				Menu.UpdateSelection(i => IsSelected(Subject, i));
			}
		}

		public void Choose(int index)
		{
			Menu.Select(index, i =>
			{
				if (OnSelect != null)
				{
					OnSelect(Subject, i);
				}
			});
		}

		protected override string FormDisplayString()
		{
			Refresh();
			DropDownMenuAltItem<TItem> item = Menu == null ? null : Menu.SelectedItem;
			return item == null ? "" : item.Name;
		}
	}
}
