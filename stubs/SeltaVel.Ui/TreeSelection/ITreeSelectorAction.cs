// Replacement for the framework's ITreeSelectorAction, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.TreeSelection
{
	/// <summary>A button of a tree view that acts on the selected item or the open folder.</summary>
	public interface ITreeSelectorAction
	{
		string Name { get; }
	}
}
