// Replacement for the framework's ProTipSegment_LinesOfText, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Tips
{
	/// <summary>Lines of text added one by one.</summary>
	public class ProTipSegment_LinesOfText : ProTipSegment
	{
		public int Width;

		public readonly List<string> Lines = new List<string>();

		public ProTipSegment_LinesOfText(int width = SegmentTipMaxWidth)
		{
			Width = width;
		}

		public bool HasBeenUsed
		{
			get { return Lines.Count > 0; }
		}

		public void AddExtraLine(string line)
		{
			Lines.Add(line ?? "");
		}

		public void AddExtraLineAtTop(string line)
		{
			Lines.Insert(0, line ?? "");
		}

		public override string GetText()
		{
			return string.Join("\n", Lines);
		}
	}
}
