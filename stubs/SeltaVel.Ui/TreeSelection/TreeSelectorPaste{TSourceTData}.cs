// Replacement for the framework's TreeSelectorPaste, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.TreeSelection
{
	/// <summary>A tree view action that moves the cut items into the open folder.</summary>
	public class TreeSelectorPaste<TSource, TData> : ITreeSelectorAction
	{
		private readonly List<TData> _cut;

		public ButtonInfo PasteButtonInfo;

		public Func<TSource, bool> ShowCondition;

		public Action<TSource, TData> fnPasteFile;

		public Func<TData, string> NameGetter;

		public event EventHandler<TreeSelectorEventArgs<TSource>> Click;

		public TreeSelectorPaste(List<TData> cut)
		{
			_cut = cut;
		}

		public string Name
		{
			get { return "Paste"; }
		}

		/// <summary>Pastes every cut item into the folder and empties the cut list.</summary>
		public void Paste(TSource folder)
		{
			if (fnPasteFile != null)
			{
				foreach (TData item in _cut)
				{
					fnPasteFile(folder, item);
				}
			}
			_cut.Clear();
			if (Click != null)
			{
				Click(this, new TreeSelectorEventArgs<TSource> { Data = folder });
			}
		}
	}
}
