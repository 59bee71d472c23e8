/*
 * Draws scrollable IMGUI list boxes inside nested GUILayout areas and reports what the user
 * clicked. Each list method works out how many rows fit in its box. When there are more rows than
 * that, it shows a vertical scrollbar. It then offsets a content area by the stored scroll value,
 * so the rows slide under the visible area. Scroll positions live between frames in static fields,
 * picked by a slot index. A shared static flag pairs up clicks on an already-selected row. Callers
 * draw these from OnGUI each frame and pass the returned selection back in on the next call.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using Random = System.Random;

public static class ListGUI
{
	/// <summary>
	/// Localisation file loaded by the static constructor; CloudList takes its byte-count label
	/// from it.
	/// </summary>
	public static ILocFile _locFile;

	static ListGUI()
	{
		ListGUI._locFile = Loc.GetFile("LastCompilation_ListGUI");
	}

	/// <summary>
	/// Scroll position moved by the parameterless checkScrollWheel.
	/// </summary>
	public static float scrollbarValue = 0f;
	/// <summary>
	/// Scroll position used by CloudList, kept apart from the slotted values.
	/// </summary>
	public static float scrollbarValueClientList = 0f;
	/// <summary>
	/// Per-list scroll positions; the index argument of each list method picks a slot, so valid
	/// slots are 0 to 4, and two lists drawn with the same slot share one position.
	/// StringListboxReturn uses slot 1, StringListboxMultiSelect slot 0, and ObjectList defaults to
	/// slot 4.
	/// </summary>
	public static float[] scrollbarValues = new float[5];
	/// <summary>
	/// Row pitch in pixels; buttons are 30 high, which leaves a 3-pixel gap between rows.
	/// </summary>
	public static float itemHeight = 33f;
	/// <summary>
	/// Number of rows that fit without scrolling, rewritten by every list call from its own height,
	/// e.g. a 300-high box gives (int)(300 / 33) = 9.
	/// </summary>
	public static int scrollbarItems = 9;
	private static float scrollSelectedItemInterval = 0.5f;
	private static float lastScrollSelectedItemTime = Time.time;
	/// <summary>
	/// Shared by every list that uses it. Set when a click on the selected row reports a double
	/// click, and cleared by the next such click or by picking another row. So repeated clicks on
	/// the selected row report true only every other time.
	/// </summary>
	public static bool doubleClickReturned = false;
	/// <summary>
	/// Width of the scrollbar strip, which is drawn at x = 2 inside the outer area.
	/// </summary>
	public static int scrollWidth = 20;
	/// <summary>
	/// Set when the selected row in ObjectList is clicked again, cleared when another row is
	/// picked.
	/// </summary>
	private static bool stringListBoxDoubleClick = false;
	/// <summary>
	/// Changes scrollbarValue by 20 per wheel event, adding for positive delta.y and subtracting
	/// for negative; events that are not scroll-wheel events leave it untouched.
	/// </summary>
	public static void checkScrollWheel()
	{
		Event current = Event.current;
		if (current.type == EventType.ScrollWheel)
		{
			if (current.delta.y > 0f)
			{
				scrollbarValue += 20f;
			}
			else if (current.delta.y < 0f)
			{
				scrollbarValue -= 20f;
			}
		}
	}

	/// <summary>
	/// Same wheel handling applied to one slot of scrollbarValues; an index outside 0 to 4 throws.
	/// </summary>
	private static void checkScrollWheel(int index)
	{
		Event current = Event.current;
		if (current.type == EventType.ScrollWheel)
		{
			if (current.delta.y > 0f)
			{
				ListGUI.scrollbarValues[index] += 20f;
			}
			else if (current.delta.y < 0f)
			{
				ListGUI.scrollbarValues[index] -= 20f;
			}
		}
	}
	/// <summary>
	/// Draws displayStrings as buttons and returns the item of dataList selected after this frame,
	/// matched by reference. dataList must hold at least as many entries as displayStrings, and an
	/// equal but distinct object is never shown as selected. Returns selectedData unchanged when
	/// nothing is clicked.
	/// </summary>
	public static TDataType ObjectList<TDataType>(Rect dimensions, IList<string> displayStrings, TDataType selectedData, IList<TDataType> dataList, int index = 4) where TDataType : class
	{
		GUILayout.BeginArea(dimensions, string.Empty, "boxoverflow");
		ListGUI.scrollbarItems = (int)(dimensions.height / ListGUI.itemHeight);
		if (displayStrings.Count > ListGUI.scrollbarItems)
		{
			ListGUI.checkScrollWheel(index);
			// The scrollbar runs from height - 10 at the top to rows * itemHeight + 10 at the
			// bottom; with 20 rows in a 300-high box that is 290 to 670.
			ListGUI.scrollbarValues[index] = GUI.VerticalScrollbar(new Rect(2f, 2f, (float)ListGUI.scrollWidth, dimensions.height - 5f), ListGUI.scrollbarValues[index], 1f, dimensions.height - 10f, (float)displayStrings.Count * ListGUI.itemHeight + 10f);
			GUILayout.BeginArea(new Rect(10f, 10f, dimensions.width - 10f, dimensions.height - 20f), string.Empty, "boxoverflow");
		}
		else
		{
			// With no scrollbar the value is pinned at its top, which puts the content area at
			// offset zero below.
			ListGUI.scrollbarValues[index] = dimensions.height - 10f;
			// Smaller left inset (5 instead of 10) when there is no scrollbar to clear.
			GUILayout.BeginArea(new Rect(5f, 10f, dimensions.width - 5f, dimensions.height - 20f), string.Empty, "boxoverflow");
		}
		// The content area's y is (height - 10) - value: with a 300-high box, value 290 gives 0
		// and value 670 gives -380, sliding later rows up into view. Its height covers every row.
		GUILayout.BeginArea(new Rect(0f, dimensions.height - 10f - ListGUI.scrollbarValues[index], dimensions.width - 10f, (float)displayStrings.Count * ListGUI.itemHeight + 10f), string.Empty, "boxoverflow");
		TDataType result = selectedData;
		for (int i = 0; i < displayStrings.Count; i++)
		{
			// The current selection is drawn 10 pixels further left and wider, with the selected
			// style.
			if (object.ReferenceEquals(result, dataList[i]))
			{
				if (GUI.Button(new Rect(10f, (float)i * ListGUI.itemHeight, dimensions.width - 30f, 30f), new GUIContent(displayStrings[i], displayStrings[i]), "selected"))
				{
					ListGUI.stringListBoxDoubleClick = true;
					GUISoundManager.GetSingleton().PlayBeep();
				}
			}
			else if (GUI.Button(new Rect(20f, (float)i * ListGUI.itemHeight, dimensions.width - 50f, 30f), new GUIContent(displayStrings[i], displayStrings[i])))
			{
				// A click on another row changes the value returned for this frame.
				result = dataList[i];
				ListGUI.stringListBoxDoubleClick = false;
				GUISoundManager.GetSingleton().PlayBeep();
			}
		}
		// These three EndArea calls close the outer, inset and content areas opened above and must
		// stay matched with those BeginArea calls.
		GUILayout.EndArea();
		GUILayout.EndArea();
		GUILayout.EndArea();
		return result;
	}

	/// <summary>
	/// Like ObjectList but indexes a string array, and also reports the selected text and whether
	/// the selected row was clicked again. A selectedIndex outside the array is returned as given,
	/// with an empty string.
	/// </summary>
	public static ListBoxReturn StringListboxReturnIndex(Rect dimensions, string[] listContents, int selectedIndex, int index)
	{
		bool doubleClicked = false;
		GUILayout.BeginArea(dimensions, string.Empty, "boxoverflow");
		ListGUI.scrollbarItems = (int)(dimensions.height / ListGUI.itemHeight);
		if (listContents.Length > ListGUI.scrollbarItems)
		{
			ListGUI.checkScrollWheel(index);
			ListGUI.scrollbarValues[index] = GUI.VerticalScrollbar(new Rect(2f, 2f, (float)ListGUI.scrollWidth, dimensions.height - 5f), ListGUI.scrollbarValues[index], 1f, dimensions.height - 10f, (float)listContents.Length * ListGUI.itemHeight + 10f);
		}
		else
		{
			ListGUI.scrollbarValues[index] = dimensions.height - 10f;
		}
		if (listContents != null)
		{
			if (listContents.Length > ListGUI.scrollbarItems)
			{
				GUILayout.BeginArea(new Rect(10f, 10f, dimensions.width - 10f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			else
			{
				GUILayout.BeginArea(new Rect(5f, 10f, dimensions.width - 5f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			GUILayout.BeginArea(new Rect(0f, dimensions.height - 10f - ListGUI.scrollbarValues[index], dimensions.width - 10f, (float)listContents.Length * ListGUI.itemHeight + 10f), string.Empty, "boxoverflow");
			for (int i = 0; i < listContents.Length; i++)
			{
				if (selectedIndex == i)
				{
					// Clicking the already-selected row toggles the shared flag, and only the
					// click that sets it reports doubleClicked.
					if (GUI.Button(new Rect(10f, (float)i * ListGUI.itemHeight, dimensions.width - 30f, 30f), listContents[i], "selected"))
					{
						selectedIndex = i;
						if (!ListGUI.doubleClickReturned)
						{
							doubleClicked = true;
							ListGUI.doubleClickReturned = true;
						}
						else
						{
							ListGUI.doubleClickReturned = false;
						}
					}
				}
				else
				{
					if (GUI.Button(new Rect(20f, (float)i * ListGUI.itemHeight, dimensions.width - 50f, 30f), listContents[i]))
					{
						// Picking a different row clears the flag, so the next click on that row
						// reports a double click.
						selectedIndex = i;
						ListGUI.doubleClickReturned = false;
					}
				}
			}
			GUILayout.EndArea();
			GUILayout.EndArea();
		}
		GUILayout.EndArea();
		// An index of -1 or one past the end yields an empty string instead of indexing the array.
		if (selectedIndex < listContents.Length && selectedIndex >= 0)
		{
			return new ListBoxReturn(selectedIndex, listContents[selectedIndex], doubleClicked);
		}
		return new ListBoxReturn(selectedIndex, string.Empty, doubleClicked);
	}

	/// <summary>
	/// Copies the array into a list and hands it to the list overload, which always uses scroll
	/// slot 1.
	/// </summary>
	public static ListBoxReturn StringListboxReturn(Rect dimensions, string[] listContents, int selectedIndex)
	{
		List<string> contentList = new List<string>(listContents);
		return StringListboxReturn(dimensions, contentList, selectedIndex);
	}
	/// <summary>
	/// Same behaviour as StringListboxReturnIndex but on a List, with its scroll slot fixed at 1.
	/// </summary>
	public static ListBoxReturn StringListboxReturn(Rect dimensions, List<string> listContents, int selectedIndex)
	{
		bool doubleClicked = false;
		int index = 1;
		GUILayout.BeginArea(dimensions, string.Empty, "boxoverflow");
		ListGUI.scrollbarItems = (int)(dimensions.height / ListGUI.itemHeight);
		if (listContents.Count > ListGUI.scrollbarItems)
		{
			ListGUI.checkScrollWheel(index);
			ListGUI.scrollbarValues[index] = GUI.VerticalScrollbar(new Rect(2f, 2f, (float)ListGUI.scrollWidth, dimensions.height - 5f), ListGUI.scrollbarValues[index], 1f, dimensions.height - 10f, (float)listContents.Count * ListGUI.itemHeight + 10f);
		}
		else
		{
			ListGUI.scrollbarValues[index] = dimensions.height - 10f;
		}
		if (listContents != null)
		{
			if (listContents.Count > ListGUI.scrollbarItems)
			{
				GUILayout.BeginArea(new Rect(10f, 10f, dimensions.width - 10f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			else
			{
				GUILayout.BeginArea(new Rect(5f, 10f, dimensions.width - 5f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			GUILayout.BeginArea(new Rect(0f, dimensions.height - 10f - ListGUI.scrollbarValues[index], dimensions.width - 10f, (float)listContents.Count * ListGUI.itemHeight + 10f), string.Empty, "boxoverflow");
			for (int i = 0; i < listContents.Count; i++)
			{
				if (selectedIndex == i)
				{
					if (GUI.Button(new Rect(10f, (float)i * ListGUI.itemHeight, dimensions.width - 30f, 30f), listContents[i], "selected"))
					{
						selectedIndex = i;
						if (!ListGUI.doubleClickReturned)
						{
							doubleClicked = true;
							ListGUI.doubleClickReturned = true;
						}
						else
						{
							ListGUI.doubleClickReturned = false;
						}
					}
				}
				else
				{
					if (GUI.Button(new Rect(20f, (float)i * ListGUI.itemHeight, dimensions.width - 50f, 30f), listContents[i]))
					{
						selectedIndex = i;
						ListGUI.doubleClickReturned = false;
					}
				}
			}
			GUILayout.EndArea();
			GUILayout.EndArea();
		}
		GUILayout.EndArea();
		if (selectedIndex < listContents.Count && selectedIndex >= 0)
		{
			return new ListBoxReturn(selectedIndex, listContents[selectedIndex], doubleClicked);
		}
		return new ListBoxReturn(selectedIndex, string.Empty, doubleClicked);
	}
	/// <summary>
	/// List with 40-pixel rows. The selected row becomes a text field whose edits are written back
	/// into listContents. Other rows show listContents and listContents2 in one button, so
	/// listContents2 must be at least as long. Clicking a row only selects it; doubleClicked stays
	/// false.
	/// </summary>
	public static ListBoxReturn StringListboxReturnIndexChangable(Rect dimensions, string[] listContents, string[] listContents2, int selectedIndex, int index)
	{
		float height = 40f;
		bool doubleClicked = false;
		GUILayout.BeginArea(dimensions, string.Empty, "boxoverflow");
		ListGUI.scrollbarItems = (int)(dimensions.height / height);
		if (listContents.Length > ListGUI.scrollbarItems)
		{
			ListGUI.checkScrollWheel(index);
			ListGUI.scrollbarValues[index] = GUI.VerticalScrollbar(new Rect(2f, 2f, (float)ListGUI.scrollWidth, dimensions.height - 5f), ListGUI.scrollbarValues[index], 1f, dimensions.height - 10f, (float)listContents.Length * height + 10f);
		}
		else
		{
			ListGUI.scrollbarValues[index] = dimensions.height - 10f;
		}
		if (listContents != null)
		{
			if (listContents.Length > ListGUI.scrollbarItems)
			{
				GUILayout.BeginArea(new Rect(10f, 10f, dimensions.width - 10f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			else
			{
				GUILayout.BeginArea(new Rect(5f, 10f, dimensions.width - 5f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			GUILayout.BeginArea(new Rect(0f, dimensions.height - 10f - ListGUI.scrollbarValues[index], dimensions.width - 10f, (float)listContents.Length * height + 10f), string.Empty, "boxoverflow");
			for (int i = 0; i < listContents.Length; i++)
			{
				if (selectedIndex == i)
				{
					// The replacement is stored in the caller's array, so it persists after this
					// frame.
					if (listContents[i] == "empty")
					{
						listContents[i] = "New Save";
					}
					// The field is 40 high to fill the larger row pitch; a null entry is edited as
					// an empty string.
					listContents[i] = GUI.TextField(new Rect(10f, (float)i * height, dimensions.width - 30f, 40f), listContents[i] ?? "");
				}
				else
				{
					// Two tab characters separate the two columns inside one button label.
					if (GUI.Button(new Rect(20f, (float)i * height, dimensions.width - 50f, 30f), listContents[i] + "\t\t" + listContents2[i]))
					{
						selectedIndex = i;
					}
				}
			}
			GUILayout.EndArea();
			GUILayout.EndArea();
		}
		GUILayout.EndArea();
		// Returns the text at selectedIndex for any non-negative index, so the index must be
		// within the array.
		if (selectedIndex >= 0)
		{
			return new ListBoxReturn(selectedIndex, listContents[selectedIndex], doubleClicked);
		}
		return new ListBoxReturn(selectedIndex, string.Empty, doubleClicked);
	}

	/// <summary>
	/// Same as StringListboxReturnIndexChangable without the second column. The selected text is
	/// read at selectedIndex whatever its value, so it must be a valid index.
	/// </summary>
	public static ListBoxReturn StringListboxReturnIndexEditable(Rect dimensions, string[] listContents, int selectedIndex, int index)
	{
		float height = 40f;
		bool doubleClicked = false;
		GUILayout.BeginArea(dimensions, string.Empty, "boxoverflow");
		ListGUI.scrollbarItems = (int)(dimensions.height / height);
		if (listContents.Length > ListGUI.scrollbarItems)
		{
			ListGUI.checkScrollWheel(index);
			ListGUI.scrollbarValues[index] = GUI.VerticalScrollbar(new Rect(2f, 2f, (float)ListGUI.scrollWidth, dimensions.height - 5f), ListGUI.scrollbarValues[index], 1f, dimensions.height - 10f, (float)listContents.Length * height + 10f);
		}
		else
		{
			ListGUI.scrollbarValues[index] = dimensions.height - 10f;
		}
		if (listContents != null)
		{
			if (listContents.Length > ListGUI.scrollbarItems)
			{
				GUILayout.BeginArea(new Rect(10f, 10f, dimensions.width - 10f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			else
			{
				GUILayout.BeginArea(new Rect(5f, 10f, dimensions.width - 5f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			GUILayout.BeginArea(new Rect(0f, dimensions.height - 10f - ListGUI.scrollbarValues[index], dimensions.width - 10f, (float)listContents.Length * height + 10f), string.Empty, "boxoverflow");
			for (int i = 0; i < listContents.Length; i++)
			{
				if (selectedIndex == i)
				{
					if (listContents[i] == "empty")
					{
						listContents[i] = "New Save";
					}
					listContents[i] = GUI.TextField(new Rect(10f, (float)i * height, dimensions.width - 30f, 40f), listContents[i]); 
				}
				else
				{
					if (GUI.Button(new Rect(20f, (float)i * height, dimensions.width - 50f, 30f), listContents[i]))
					{
						selectedIndex = i;
					}
				}
			}
			GUILayout.EndArea();
			GUILayout.EndArea();
		}
		GUILayout.EndArea();
		return new ListBoxReturn(selectedIndex, listContents[selectedIndex], doubleClicked);
	}

	/// <summary>
	/// Toggles entries of the caller's selected array in place; that array must be at least as long
	/// as listContents, and scroll slot 0 is fixed. The result carries the whole selected array.
	/// doubleClicked follows the same alternating shared flag, triggered by clicking a row that was
	/// already selected.
	/// </summary>
	public static ListBoxReturn StringListboxMultiSelect(Rect dimensions, string[] listContents, bool[] selected)
	{
		bool doubleClicked = false;
		GUILayout.BeginArea(dimensions, string.Empty, "boxoverflow");
		ListGUI.scrollbarItems = (int)(dimensions.height / ListGUI.itemHeight);
		if (listContents.Length > ListGUI.scrollbarItems)
		{
			ListGUI.checkScrollWheel(0);
			ListGUI.scrollbarValues[0] = GUI.VerticalScrollbar(new Rect(2f, 2f, (float)ListGUI.scrollWidth, dimensions.height - 5f), ListGUI.scrollbarValues[0], 1f, dimensions.height - 10f, (float)listContents.Length * ListGUI.itemHeight + 10f);
		}
		else
		{
			ListGUI.scrollbarValues[0] = dimensions.height - 10f;
		}
		if (listContents != null)
		{
			if (listContents.Length > ListGUI.scrollbarItems)
			{
				GUILayout.BeginArea(new Rect(10f, 10f, dimensions.width - 10f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			else
			{
				GUILayout.BeginArea(new Rect(5f, 10f, dimensions.width - 5f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			GUILayout.BeginArea(new Rect(0f, dimensions.height - 10f - ListGUI.scrollbarValues[0], dimensions.width - 10f, (float)listContents.Length * ListGUI.itemHeight + 10f), string.Empty, "boxoverflow");
			for (int i = 0; i < listContents.Length; i++)
			{
				if (selected[i])
				{
					if (GUI.Button(new Rect(10f, (float)i * ListGUI.itemHeight, dimensions.width - 30f, 30f), listContents[i], "selected"))
					{
						// Clicking a selected row clears it, so a reported double click comes with
						// a deselection.
						selected[i] = !selected[i];
						if (!ListGUI.doubleClickReturned)
						{
							doubleClicked = true;
							ListGUI.doubleClickReturned = true;
						}
						else
						{
							ListGUI.doubleClickReturned = false;
						}
					}
				}
				else
				{
					if (GUI.Button(new Rect(20f, (float)i * ListGUI.itemHeight, dimensions.width - 50f, 30f), listContents[i]))
					{
						selected[i] = !selected[i];
						ListGUI.doubleClickReturned = false;
					}
				}
			}
			GUILayout.EndArea();
			GUILayout.EndArea();
		}
		GUILayout.EndArea();
		return new ListBoxReturn(selected, doubleClicked);
	}



	/// <summary>
	/// Same as StringListboxReturnIndex, but the outer area shows name as its caption and the
	/// selected row uses the buttongreen style. The result also reports whether the pointer is over
	/// a row.
	/// </summary>
	public static ListBoxReturn StringListboxReturnColored(Rect dimensions, string[] listContents, int selectedIndex, string name, int index)
	{
		bool doubleClicked = false;
		GUILayout.BeginArea(dimensions, name, "boxoverflow");
		ListGUI.scrollbarItems = (int)(dimensions.height / ListGUI.itemHeight);
		if (listContents.Length > ListGUI.scrollbarItems)
		{
			ListGUI.checkScrollWheel(index);
			ListGUI.scrollbarValues[index] = GUI.VerticalScrollbar(new Rect(2f, 2f, (float)ListGUI.scrollWidth, dimensions.height - 5f), ListGUI.scrollbarValues[index], 1f, dimensions.height - 10f, (float)listContents.Length * ListGUI.itemHeight + 10f);
		}
		else
		{
			ListGUI.scrollbarValues[index] = dimensions.height - 10f;
		}
		if (listContents != null)
		{
			if (listContents.Length > ListGUI.scrollbarItems)
			{
				GUILayout.BeginArea(new Rect(10f, 10f, dimensions.width - 10f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			else
			{
				GUILayout.BeginArea(new Rect(5f, 10f, dimensions.width - 5f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			GUILayout.BeginArea(new Rect(0f, dimensions.height - 10f - ListGUI.scrollbarValues[index], dimensions.width - 10f, (float)listContents.Length * ListGUI.itemHeight + 10f), string.Empty, "boxoverflow");
			for (int i = 0; i < listContents.Length; i++)
			{
				if (selectedIndex == i)
				{
					// Every row button carries the tooltip "over", which GUI.tooltip exposes while
					// that row is hovered.
					if (GUI.Button(new Rect(10f, (float)i * ListGUI.itemHeight, dimensions.width - 30f, 30f), new GUIContent(listContents[i], null, "over"), "buttongreen"))
					{
						selectedIndex = i;
						if (!ListGUI.doubleClickReturned)
						{
							doubleClicked = true;
							ListGUI.doubleClickReturned = true;
						}
						else
						{
							ListGUI.doubleClickReturned = false;
						}
					}
				}
				else
				{
					if (GUI.Button(new Rect(20f, (float)i * ListGUI.itemHeight, dimensions.width - 50f, 30f), new GUIContent(listContents[i], null, "over")))
					{
						selectedIndex = i;
						ListGUI.doubleClickReturned = false;
					}
				}
			}
			GUILayout.EndArea();
			GUILayout.EndArea();
		}
		GUILayout.EndArea();
		ListBoxReturn listBoxReturn;
		if (selectedIndex < listContents.Length && selectedIndex >= 0)
		{
			listBoxReturn = new ListBoxReturn(selectedIndex, listContents[selectedIndex], doubleClicked);
		}
		else
		{
			listBoxReturn = new ListBoxReturn(selectedIndex, string.Empty, doubleClicked);
		}
		// Read after all rows are drawn, so hovering any row sets mouseOver.
		if (GUI.tooltip == "over")
		{
			listBoxReturn.mouseOver = true;
		}
		return listBoxReturn;
	}


	/// <summary>
	/// Variant where clicking the selected row deselects it instead of reporting a double click;
	/// doubleClicked stays false and the shared flag is never touched.
	/// </summary>
	public static ListBoxReturn StringListboxReturnColoredNoDoubleClick(Rect dimensions, string[] listContents, int selectedIndex, string name, int index)
	{
		bool doubleClicked = false;
		GUILayout.BeginArea(dimensions, name, "boxoverflow");
		ListGUI.scrollbarItems = (int)(dimensions.height / ListGUI.itemHeight);
		if (listContents.Length > ListGUI.scrollbarItems)
		{
			ListGUI.checkScrollWheel(index);
			ListGUI.scrollbarValues[index] = GUI.VerticalScrollbar(new Rect(2f, 2f, (float)ListGUI.scrollWidth, dimensions.height - 5f), ListGUI.scrollbarValues[index], 1f, dimensions.height - 10f, (float)listContents.Length * ListGUI.itemHeight + 10f);
		}
		else
		{
			ListGUI.scrollbarValues[index] = dimensions.height - 10f;
		}
		if (listContents != null)
		{
			if (listContents.Length > ListGUI.scrollbarItems)
			{
				GUILayout.BeginArea(new Rect(10f, 10f, dimensions.width - 10f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			else
			{
				GUILayout.BeginArea(new Rect(5f, 10f, dimensions.width - 5f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			GUILayout.BeginArea(new Rect(0f, dimensions.height - 10f - ListGUI.scrollbarValues[index], dimensions.width - 10f, (float)listContents.Length * ListGUI.itemHeight + 10f), string.Empty, "boxoverflow");
			for (int i = 0; i < listContents.Length; i++)
			{
				if (selectedIndex == i)
				{
					if (GUI.Button(new Rect(10f, (float)i * ListGUI.itemHeight, dimensions.width - 30f, 30f), new GUIContent(listContents[i], null, "over"), "buttongreen"))
					{
						// Deselection sets -1, which the bounds check below turns into an empty
						// string.
						selectedIndex = -1;
					}
				}
				else
				{
					if (GUI.Button(new Rect(20f, (float)i * ListGUI.itemHeight, dimensions.width - 50f, 30f), new GUIContent(listContents[i], null, "over")))
					{
						selectedIndex = i;
					}
				}
			}
			GUILayout.EndArea();
			GUILayout.EndArea();
		}
		GUILayout.EndArea();
		ListBoxReturn listBoxReturn;
		if (selectedIndex < listContents.Length && selectedIndex >= 0)
		{
			listBoxReturn = new ListBoxReturn(selectedIndex, listContents[selectedIndex], doubleClicked);
		}
		else
		{
			listBoxReturn = new ListBoxReturn(selectedIndex, string.Empty, doubleClicked);
		}
		if (GUI.tooltip == "over")
		{
			listBoxReturn.mouseOver = true;
		}
		return listBoxReturn;
	}





	/// <summary>
	/// Lists names with sizes in 60-pixel rows and returns the selected index, or -1 when nothing
	/// is selected. Clicking the selected row deselects it, and clicking any other row selects it.
	/// Uses scrollbarValueClientList rather than a slot. Null data draws only the empty outer area
	/// and returns selected unchanged.
	/// </summary>
	public static int CloudList(Rect dimensions, NameAndSize[] data, int selected)
	{
		// This local row pitch hides the static itemHeight for this list only.
		float itemHeight = 60f;
		GUILayout.BeginArea(dimensions, string.Empty, "boxoverflow");
		ListGUI.scrollbarItems = (int)(dimensions.height / itemHeight);
		if (data != null)
		{
			if (data.Length > ListGUI.scrollbarItems)
			{
				ListGUI.checkScrollWheel();
				ListGUI.scrollbarValueClientList = GUI.VerticalScrollbar(new Rect(2f, 2f, (float)ListGUI.scrollWidth, dimensions.height - 5f), ListGUI.scrollbarValueClientList, 1f, dimensions.height - 10f, (float)data.Length * itemHeight + 10f);
			}
			else
			{
				ListGUI.scrollbarValueClientList = dimensions.height - 10f;
			}
			if (data.Length > ListGUI.scrollbarItems)
			{
				GUILayout.BeginArea(new Rect(10f, 10f, dimensions.width - 10f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			else
			{
				GUILayout.BeginArea(new Rect(5f, 10f, dimensions.width - 5f, dimensions.height - 20f), string.Empty, "boxoverflow");
			}
			GUILayout.BeginArea(new Rect(0f, dimensions.height - 10f - ListGUI.scrollbarValueClientList, dimensions.width - 10f, (float)data.Length * itemHeight + 10f), string.Empty, "boxoverflow");
			Rect nameButtonRect = default(Rect);
			Rect sizeButtonRect = default(Rect);
			for (int i = 0; i < data.Length; i++)
			{
				// Both buttons of a row share this style, so the whole row turns green when
				// selected.
				string style;
				if (i == selected)
				{
					style = "buttongreen";
				}
				else
				{
					style = "button";
				}
				// The usable width, width - 50, is split 70/30: with width 450 the name button is
				// 280 wide at x = 20 and the size button is 120 wide at x = 300. A 3-pixel gap is
				// left between rows.
				nameButtonRect = new Rect(20f, (float)i * itemHeight, (dimensions.width - 50f) * 0.7f, itemHeight - 3f);
				sizeButtonRect = new Rect(20f + (dimensions.width - 50f) * 0.7f, (float)i * itemHeight, (dimensions.width - 50f) * 0.3f, itemHeight - 3f);
				if (GUI.Button(nameButtonRect, data[i].Name, style))
				{
					if (selected == i)
					{
						selected = -1;
					}
					else
					{
						selected = i;
					}
				}
				// The size label comes from the Button_Bytes localisation entry, with the size as
				// its only argument.
				if (GUI.Button(sizeButtonRect, ListGUI._locFile.Format("Button_Bytes", "{0} bytes", new object[] { data[i].Size.ToString() }), style))
				{
					if (selected == i)
					{
						selected = -1;
					}
					else
					{
						selected = i;
					}
				}
			}
			GUILayout.EndArea();
			GUILayout.EndArea();
		}
		GUILayout.EndArea();
		return selected;
	}
}
