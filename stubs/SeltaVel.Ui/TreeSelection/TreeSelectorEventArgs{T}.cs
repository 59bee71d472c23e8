// Replacement for the framework's TreeSelectorEventArgs, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.TreeSelection
{
	/// <summary>What a tree view action was used on: the item, or the text typed.</summary>
	public class TreeSelectorEventArgs<T> : EventArgs
	{
		public T Data;

		public string Text;
	}
}
