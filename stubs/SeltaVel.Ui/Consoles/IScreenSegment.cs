// Replacement for the framework's IScreenSegment, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>Something segments can be made on: a screen of a window.</summary>
	public interface IScreenSegment
	{
		TI AddInterpretter<TI>(TI interpretter) where TI : IInterpretter;

		ScreenSegmentStandard CreateStandardSegment(InsertPosition position = InsertPosition.Standard);

		ScreenSegmentStandardHorizontal CreateStandardHorizontalSegment(InsertPosition position = InsertPosition.Standard);

		ScreenSegmentTable CreateTableSegment(int columns, int rows = 1, InsertPosition position = InsertPosition.Standard);

		ScreenSegmentHeader CreateHeader(string text, IToolTip toolTip = null, InsertPosition position = InsertPosition.Standard);

		ScreenSegmentStandard CreateSpace(InsertPosition position = InsertPosition.Standard);
	}
}
