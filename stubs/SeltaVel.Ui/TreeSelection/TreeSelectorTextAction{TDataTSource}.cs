// Replacement for the framework's TreeSelectorTextAction, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.TreeSelection
{
	/// <summary>A tree view action that asks for a text (e.g. a new folder name) and hands it on when submitted.</summary>
	public class TreeSelectorTextAction<TData, TSource> : ITreeSelectorAction
	{
		public string Label = "";

		public GUIStyle CreateStyle;

		public GUIStyle CancelStyle;

		public GUIStyle SubmitStyle;

		public Func<TData, bool> ShowCondition;

		public event EventHandler<TreeSelectorEventArgs<TData>> Submit;

		public string Name
		{
			get { return Label; }
		}

		/// <summary>Submits a text for an item, as the submit button does.</summary>
		public void DoSubmit(TData data, string text)
		{
			if (Submit != null)
			{
				Submit(this, new TreeSelectorEventArgs<TData> { Data = data, Text = text });
			}
		}
	}
}
