// Replacement for the framework's ScreenSegmentAbstract, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ui.Consoles.Segments
{
	/// <summary>A segment of a screen: it holds its interpretters in order.</summary>
	public abstract class ScreenSegmentAbstract : IScreenSegment
	{
		public readonly ConsoleUiScreen Screen;

		public readonly List<IInterpretter> Interpretters = new List<IInterpretter>();

		public float SpaceAbove;

		public float SpaceBelow;

		public bool SqueezeSides;

		public GUIStyle BackgroundStyleWhereApplicable;

		public Func<bool> ConditionalDisplay;

		protected ScreenSegmentAbstract(ConsoleUiScreen screen)
		{
			Screen = screen;
		}

		public bool IsVisible
		{
			get { return ConditionalDisplay == null || ConditionalDisplay(); }
		}

		public virtual TI AddInterpretter<TI>(TI interpretter) where TI : IInterpretter
		{
			Interpretters.Add(interpretter);
			return interpretter;
		}

		public ScreenSegmentStandard CreateStandardSegment(InsertPosition position = InsertPosition.Standard)
		{
			return Screen.CreateStandardSegment(position);
		}

		public ScreenSegmentStandardHorizontal CreateStandardHorizontalSegment(InsertPosition position = InsertPosition.Standard)
		{
			return Screen.CreateStandardHorizontalSegment(position);
		}

		public ScreenSegmentTable CreateTableSegment(int columns, int rows = 1, InsertPosition position = InsertPosition.Standard)
		{
			return Screen.CreateTableSegment(columns, rows, position);
		}

		public ScreenSegmentHeader CreateHeader(string text, SeltaVel.Ui.Tips.IToolTip toolTip = null, InsertPosition position = InsertPosition.Standard)
		{
			return Screen.CreateHeader(text, toolTip, position);
		}

		/// <summary>A header whose tip is plain text (or a ToolTip).</summary>
		public ScreenSegmentHeader CreateHeader(string text, SeltaVel.Ui.Tips.ToolTip toolTip, InsertPosition position = InsertPosition.Standard)
		{
			return Screen.CreateHeader(text, toolTip, position);
		}

		public ScreenSegmentStandard CreateSpace(InsertPosition position = InsertPosition.Standard)
		{
			return Screen.CreateSpace(position);
		}

		public void SetConditionalDisplay(Func<bool> condition)
		{
			ConditionalDisplay = condition;
		}

		/// <summary>Draws the segment; the stand-in GUI draws nothing.</summary>
		protected virtual void UiEntry(ScreenSegmentDisplayOptions options)
		{
		}

		public string NameWhereApplicable;
	}
}
