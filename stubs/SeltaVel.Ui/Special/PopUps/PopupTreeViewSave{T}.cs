// Replacement for the framework's PopupTreeViewSave, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.TreeSelection;

namespace SeltaVel.Ui.Special.PopUps
{
	/// <summary>Asks for a name to save under, in a tree view of the save folder.</summary>
	public class PopupTreeViewSave<T> : PopupAbstract
	{
		public readonly ITreeSelectorGuiElement Tree;

		private readonly Action<string, bool> _answer;

		private readonly Func<string, T> _maker;

		public string FileName;

		public Func<T, bool> CustomSaveFunction;

		public PopupTreeViewSave(string title, ITreeSelectorGuiElement tree, Action<string, bool> answer, Func<string, T> maker, string fileName) : base(title)
		{
			Tree = tree;
			_answer = answer;
			_maker = maker;
			FileName = fileName ?? "";
		}

		public PopupTreeViewSave(string title, ITreeSelectorGuiElement tree, Action<string, bool> answer, Func<T> getter, string fileName)
			: this(title, tree, answer, getter == null ? (Func<string, T>)null : s => getter(), fileName)
		{
		}

		public PopupTreeViewSave(string title, ITreeSelectorGuiElement tree, Action<string, bool> answer, T toSave, string fileName)
			: this(title, tree, answer, s => toSave, fileName)
		{
		}

		/// <summary>Selects the file of the typed name in the tree if there is one.</summary>
		public void FocusFileByName()
		{
			if (Tree != null)
			{
				Tree.SelectIfExists(FileName);
			}
		}

		/// <summary>Saves under the typed name: the custom save function decides if there is one.</summary>
		public void Answer(string fileName, bool accepted)
		{
			FileName = fileName ?? "";
			bool saved = accepted;
			if (accepted && CustomSaveFunction != null && _maker != null)
			{
				saved = CustomSaveFunction(_maker(FileName));
			}
			Finished = true;
			if (_answer != null)
			{
				_answer(FileName, saved);
			}
		}
	}
}
