// Replacement for the framework's TipDisplayer, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Tips
{
	/// <summary>Holds the tip to show this frame; the stand-in GUI draws nothing.</summary>
	public class TipDisplayer
	{
		public static TipDisplayer Instance { get; } = new TipDisplayer();

		public IToolTip CurrentTip { get; private set; }

		public string ForcedText { get; private set; }

		public float XOffset;

		public float YOffset;

		public float TooltipFadeTime = 0.5f;

		public void SetTip(IToolTip tip)
		{
			CurrentTip = tip;
		}

		public void SetTip(string tip)
		{
			CurrentTip = new ToolTip(tip);
		}

		/// <summary>Shows this tip with the given text whatever the mouse is over.</summary>
		public void ForceTip(IToolTip tip, string text, bool append = false)
		{
			CurrentTip = tip;
			ForcedText = text;
		}

		public void ClearTip()
		{
			CurrentTip = null;
		}
	}
}
