// Replacement for the framework's ScreenSegmentTable, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ui.Consoles.Segments
{
	/// <summary>A segment laid out as a table of a number of columns and rows.</summary>
	public class ScreenSegmentTable : ScreenSegmentAbstract
	{
		public enum TableOrder
		{
			Vertical,
			Horizontal,
			VERTICAL,
			RowMajor,
			LeftToRightTopToBottom,
			RowFirst,
			RightToLeft,
			RightThenDown
		}

		public int Columns;

		public int Rows;

		public TableOrder eTableOrder = TableOrder.Vertical;

		public ScreenSegmentTable(ConsoleUiScreen screen, int columns, int rows = 1) : base(screen)
		{
			Columns = columns;
			Rows = rows;
		}

		/// <summary>Adds copies of a filler until the given number of cells are filled (all the table's cells when no number is given).</summary>
		public void FillEmpty(IInterpretter filler, int count = -1)
		{
			int target = count >= 0 ? count : Columns * Rows;
			while (Interpretters.Count < target)
			{
				Interpretters.Add(filler);
			}
		}

		public bool SqueezeTable = true;

		public bool UseEmptyPlaceholders;

		public float RowDrawingGap;

		public float FillMargin;

		public string[] ColumnHeadings = new string[0];

		public float[] ColumnFractionalWidths = new float[0];

		public readonly Dictionary<IInterpretter, KeyValuePair<int, int>> Cells = new Dictionary<IInterpretter, KeyValuePair<int, int>>();

		public void SetColumnHeadings(params string[] headings)
		{
			ColumnHeadings = headings ?? new string[0];
		}

		public void SetColumnFractionalWidths(params float[] widths)
		{
			ColumnFractionalWidths = widths ?? new float[0];
		}

		/// <summary>Adds an interpretter to a given cell of the table.</summary>
		public TI AddInterpretter<TI>(TI interpretter, int row, int column) where TI : IInterpretter
		{
			AddInterpretter(interpretter);
			Cells[interpretter] = new KeyValuePair<int, int>(row, column);
			return interpretter;
		}
	}
}
