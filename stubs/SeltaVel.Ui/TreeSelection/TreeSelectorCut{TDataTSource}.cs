// Replacement for the framework's TreeSelectorCut, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.TreeSelection
{
	/// <summary>A tree view action that marks items to be moved elsewhere.</summary>
	public class TreeSelectorCut<TData, TSource> : ITreeSelectorAction
	{
		private readonly List<TData> _selected = new List<TData>();

		public ButtonInfo NotSelectedButtonInfo;

		public ButtonInfo SelectedButtonInfo;

		public Func<TData, bool> ShowCondition;

		public string Name
		{
			get { return "Cut"; }
		}

		/// <summary>The items marked for moving; the paste action reads this same list.</summary>
		public List<TData> GetSelectedList()
		{
			return _selected;
		}

		public void Toggle(TData data)
		{
			if (!_selected.Remove(data))
			{
				_selected.Add(data);
			}
		}
	}
}
