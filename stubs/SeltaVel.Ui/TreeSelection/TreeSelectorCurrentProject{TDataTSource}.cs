// Replacement for the framework's TreeSelectorCurrentProject, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.TreeSelection
{
	/// <summary>A tree view action that marks an item as current (e.g. a favourite) and toggles it.</summary>
	public class TreeSelectorCurrentProject<TData, TSource> : ITreeSelectorAction
	{
		public ButtonInfo ButtonInfo;

		public ButtonInfo ButtonInfoCurrent;

		public Action<TData, TSource, bool> fnOnClick;

		public Func<TData, bool> IsCurrent;

		public Func<TData, TSource, bool> ShowCondition;

		public string Name
		{
			get { return ButtonInfo == null ? "" : ButtonInfo.Tooltip; }
		}

		/// <summary>Presses the button: the action gets whether the item was current.</summary>
		public void Press(TData data, TSource source)
		{
			bool current = IsCurrent != null && IsCurrent(data);
			if (fnOnClick != null)
			{
				fnOnClick(data, source, current);
			}
		}
	}
}
