// Replacement for the framework's ConsoleUiScreen, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Timing;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A screen (tab) of a console window: it holds its segments in order.</summary>
	public class ConsoleUiScreen : IScreenSegment
	{
		public readonly ConsoleWindow Window;

		public readonly List<ScreenSegmentAbstract> Segments = new List<ScreenSegmentAbstract>();

		public bool NeedsRebuild { get; private set; }

		public ConsoleUiScreen(ConsoleWindow window)
		{
			Window = window;
		}

		public virtual Content Name { get; set; } = new Content("");

		public virtual Action OnSelectTab { get; set; }

		public virtual Action<OnDeselectTabSource> OnDeselectTab { get; set; }

		/// <summary>Tells the screen it is being left.</summary>
		public void DeselectTab(OnDeselectTabSource source)
		{
			if (OnDeselectTab != null)
			{
				OnDeselectTab(source);
			}
		}

		public virtual bool Visible
		{
			get { return true; }
		}

		/// <summary>Adds a segment where the position says: at the top for the start-like positions, else at the end.</summary>
		public T AddSegment<T>(T segment, InsertPosition position = InsertPosition.Standard) where T : ScreenSegmentAbstract
		{
			if (IsAtStart(position))
			{
				Segments.Insert(0, segment);
			}
			else
			{
				Segments.Add(segment);
			}
			return segment;
		}

		/// <summary>Adds a segment at an index into the list of segments.</summary>
		public T AddSegment<T>(T segment, int index) where T : ScreenSegmentAbstract
		{
			Segments.Insert(Mathf.Clamp(index, 0, Segments.Count), segment);
			return segment;
		}

		private static bool IsAtStart(InsertPosition position)
		{
			switch (position)
			{
				case InsertPosition.AtStart:
				case InsertPosition.Start:
				case InsertPosition.FromStart:
				case InsertPosition.Top:
				case InsertPosition.TopOfGui:
				case InsertPosition.FirstSoft:
				case InsertPosition.FirstSpace:
				case InsertPosition.FirstFree:
				case InsertPosition.FromTop:
				case InsertPosition.WindowTop:
				case InsertPosition.ZeroCursor:
				case InsertPosition.ONLY_START:
					return true;
				default:
					return false;
			}
		}

		public ScreenSegmentStandard CreateStandardSegment(InsertPosition position = InsertPosition.Standard)
		{
			return AddSegment(new ScreenSegmentStandard(this), position);
		}

		public ScreenSegmentStandard CreateStandardSegment(int index)
		{
			return AddSegment(new ScreenSegmentStandard(this), index);
		}

		public ScreenSegmentStandardHorizontal CreateStandardHorizontalSegment(InsertPosition position = InsertPosition.Standard)
		{
			return AddSegment(new ScreenSegmentStandardHorizontal(this), position);
		}

		public ScreenSegmentTable CreateTableSegment(int columns = 1, int rows = 1, InsertPosition position = InsertPosition.Standard)
		{
			return AddSegment(new ScreenSegmentTable(this, columns, rows), position);
		}

		/// <summary>A table whose rows are drawn the given gap apart (the usual gap when null).</summary>
		public ScreenSegmentTable CreateTableSegment(int columns, int rows, float? rowDrawingGap)
		{
			ScreenSegmentTable table = CreateTableSegment(columns, rows);
			if (rowDrawingGap.HasValue)
			{
				table.RowDrawingGap = rowDrawingGap.Value;
			}
			return table;
		}

		public ScreenSegmentHeader CreateHeader(string text, IToolTip toolTip = null, InsertPosition position = InsertPosition.Standard)
		{
			return AddSegment(new ScreenSegmentHeader(this, text, toolTip), position);
		}

		/// <summary>A header whose tip is plain text (or a ToolTip).</summary>
		public ScreenSegmentHeader CreateHeader(string text, ToolTip toolTip, InsertPosition position = InsertPosition.Standard)
		{
			return CreateHeader(text, (IToolTip)toolTip, position);
		}

		public ScreenSegmentHeader CreateHeader(string text, IToolTip toolTip, int index)
		{
			return AddSegment(new ScreenSegmentHeader(this, text, toolTip), index);
		}

		public ScreenSegmentHeader CreateHeader(string text, ToolTip toolTip, int index)
		{
			return CreateHeader(text, (IToolTip)toolTip, index);
		}

		public ScreenSegmentStandard CreateSpace(InsertPosition position = InsertPosition.Standard)
		{
			ScreenSegmentStandard space = new ScreenSegmentStandard(this);
			space.AddInterpretter(new Blank(20f));
			return AddSegment(space, position);
		}

		public ScreenSegmentStandard CreateSpace(int index)
		{
			ScreenSegmentStandard space = new ScreenSegmentStandard(this);
			space.AddInterpretter(new Blank(20f));
			return AddSegment(space, index);
		}

		public ScreenSegmentNewlineWhenYouWantIt CreateNewLineWhenYouWantItSegment(InsertPosition position = InsertPosition.Standard)
		{
			return AddSegment(new ScreenSegmentNewlineWhenYouWantIt(this), position);
		}

		public ScreenSegmentGraph CreateGraphSegment(Vector2 xRange, Vector2 yRange)
		{
			return AddSegment(new ScreenSegmentGraph(this, xRange, yRange));
		}

		public ScreenSegmentBackgroundImage AddBackgroundImage()
		{
			return AddSegment(new ScreenSegmentBackgroundImage(this), InsertPosition.Top);
		}

		/// <summary>The segment last added to, made when the screen has none.</summary>
		public ScreenSegmentAbstract LastSegmentUsed
		{
			get { return Segments.Count > 0 ? Segments[Segments.Count - 1] : CreateStandardSegment(); }
		}

		/// <summary>Adds an interpretter to the last segment of the screen.</summary>
		public TI AddInterpretter<TI>(TI interpretter) where TI : IInterpretter
		{
			return LastSegmentUsed.AddInterpretter(interpretter);
		}

		/// <summary>Drops every segment.</summary>
		public void ClearAndReset()
		{
			Segments.Clear();
		}

		/// <summary>Whether the screen makes its own segments in Build; a plain screen keeps the segments it was given.</summary>
		protected virtual bool BuildsItself
		{
			get { return false; }
		}

		/// <summary>Rebuilds the segments of a screen that makes its own; a plain screen keeps its segments.</summary>
		public virtual void RebuildScreenOnly()
		{
			if (BuildsItself)
			{
				ClearAndReset();
				Build();
			}
			NeedsRebuild = false;
		}

		/// <summary>Marks this screen to be rebuilt and rebuilds it.</summary>
		public void TriggerScreenRebuild()
		{
			NeedsRebuild = true;
			RebuildScreenOnly();
		}

		/// <summary>Rebuilds the whole GUI this screen belongs to.</summary>
		public void TriggerRebuild()
		{
			if (Window != null && Window._governingUi != null)
			{
				Window._governingUi.TriggerRebuild();
			}
			else
			{
				TriggerScreenRebuild();
			}
		}

		/// <summary>Makes the segments; screens that build themselves override this.</summary>
		public virtual void Build()
		{
		}

		public virtual void OnGui()
		{
		}

		public virtual void OnDeactivateGui()
		{
		}

		public virtual void LateUpdateWhenActive()
		{
		}

		public virtual void OnRisenOutOfStack()
		{
		}
	}
}
