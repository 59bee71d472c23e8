// Replacement for the framework's PopupTreeView, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.TreeSelection;

namespace SeltaVel.Ui.Special.PopUps
{
	/// <summary>Asks to pick a file in a tree view; its name and whether one was picked go to the action.</summary>
	public class PopupTreeView : PopupAbstract
	{
		public readonly ITreeSelectorGuiElement Tree;

		protected readonly Action<string, bool> _answer;

		public PopupTreeView(string title, ITreeSelectorGuiElement tree, Action<string, bool> answer) : base(title)
		{
			Tree = tree;
			_answer = answer;
		}

		public virtual void Answer(bool accepted)
		{
			Finished = true;
			if (_answer != null)
			{
				_answer(Tree == null ? "" : Tree.SelectedName, accepted && Tree != null && Tree.HasSelection);
			}
		}
	}
}
