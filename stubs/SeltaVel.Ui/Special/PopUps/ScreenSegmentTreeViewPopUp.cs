// Replacement for the framework's ScreenSegmentTreeViewPopUp, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.TreeSelection;

namespace SeltaVel.Ui.Special.PopUps
{
	/// <summary>A segment that shows a tree view.</summary>
	public class ScreenSegmentTreeViewPopUp : ScreenSegmentAbstract
	{
		public readonly ITreeSelectorGuiElement Tree;

		public int Height = 300;

		public ScreenSegmentTreeViewPopUp(ConsoleUiScreen screen, ITreeSelectorGuiElement tree) : base(screen)
		{
			Tree = tree;
		}
	}
}
