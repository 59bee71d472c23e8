/*
 * Draws two IMGUI lists for a generic part type: the parts fitted in numbered slots, and the
 * candidates, narrowed by the category manager's selected filter. A slot is picked in the first
 * list and a candidate in the second. Clicking an entry that is already selected applies the
 * candidate to the slot through ChangePart, which calls FnChangePart. FnGetName is needed for
 * every button, and the candidate list also calls FnPartAllowed to lock parts that don't fit the
 * current slot.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	/// <summary>
	/// Mutable holder for one Color, starting white.
	/// </summary>
	public class ColorClass
	{
		public Color TheColor = Color.white;
	}
	public class PartListingGuiModule<T> where T : class
	{
		/// <summary>
		/// Runs once per closed generic type, so each T gets its own _locFile.
		/// </summary>
		static PartListingGuiModule()
		{
            PartListingGuiModule<T>._locFile = Loc.GetFile("APS_PartListingGui");
        }
		public PartListingCategoryManager<T> CategoryManager = new PartListingCategoryManager<T>();
		public Func<T, string> FnGetName = null;
		public Func<T, string> FnGetToolTip = null;
		private SO_PartListingGui _s = null;
		private Vector2 _currentPartScroll = Vector2.zero;
		private Vector2 _selectablePartScroll = Vector2.zero;
		public PartListingGuiModule()
		{
            this._s = LazyLoader.PartListing.Get();
        }
		public void Gui_ListCurrentParts(Rect r, List<T> parts)
		{
            // Keeps the saved slot index inside the list after parts are added or removed.
            // Example: index 5 with 3 parts becomes 2. With an empty list both bounds are -1, so
            // nothing is selected.
            this.SelectedCurrentPartIndex = Mathf.Clamp(this.SelectedCurrentPartIndex, -1, parts.Count - 1);
            if (parts.Count > 0 && this.SelectedCurrentPartIndex != -1)
			{
				this.SelectedCurrentPart = parts[this.SelectedCurrentPartIndex];
			}
			else
			{
				this.SelectedCurrentPart = default(T);
			}
			GUILayout.BeginArea(r, PartListingGuiModule<T>._locFile.Get("AreaTitle_CurrentParts", "Current Parts", true), this._s.STYLE_PartListingPanel);
			this._currentPartScroll = GUILayout.BeginScrollView(this._currentPartScroll, new GUILayoutOption[0]);
			int partIndex = 0;
			foreach (T t in parts)
			{
				// The tooltip "c" plus the index tags each button so hover can be found through
				// GUI.tooltip. The prefix keeps these tags apart from the "s" tags of the
				// candidate list.
				if (GUILayout.Button(new GUIContent(this.FnGetName(t), "c" + partIndex.ToString()), (this.SelectedCurrentPartIndex == partIndex) ? this._s.STYLE_PartButtonSelected : this._s.STYLE_PartButton, new GUILayoutOption[0]))
				{
					// A second click on the selected slot fits the chosen candidate there, unless
					// FnPartAllowed rejects it, which plays the failure sound instead.
					if (this.SelectedCurrentPartIndex == partIndex)
					{
						if (this.FnPartAllowed != null && this.SelectedSelectablePart != null && !this.FnPartAllowed(this.SelectedSelectablePart, partIndex))
						{
							GUISoundManager.GetSingleton().PlayFailure();
						}
						else
						{
							this.ChangePart(partIndex, this.SelectedSelectablePart);
						}
					}
					// Set after ChangePart, so the slot index that ChangePart advanced returns to
					// the clicked slot.
					this.SelectedCurrentPartIndex = partIndex;
					this.SelectedCurrentPart = t;
				}
				// Hovering a slot clears the hovered candidate, so at most one hovered part is
				// held across both lists.
				if (this.FnGetToolTip != null && GUI.tooltip == "c" + partIndex.ToString())
				{
					TipDisplayer.Instance.SetTip(new ToolTip(this.FnGetToolTip(t), 200f));
					this.MouseOverCurrentPart = t;
					this.MouseOverSelectablePart = default(T);
				}
				partIndex++;
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
		public int SelectedCurrentPartIndex { get; set; }
        public T SelectedCurrentPart { get; set; }
        public T MouseOverCurrentPart { get; set; }
        public void Gui_ListPossibleParts(Rect r, List<T> parts)
		{
			GUILayout.BeginArea(r, PartListingGuiModule<T>._locFile.Get("AreaTitle_SelectableParts", "Selectable Parts", true), this._s.STYLE_PartListingPanel);
			GUILayout.BeginHorizontal(new GUILayoutOption[0]);
			foreach (PartCategory<T> partCategory in this.CategoryManager.Categories)
			{
				// Clicking the selected category deselects it.
				bool isSelectedCategory = partCategory == this.CategoryManager.SelectedCategoy;
				if (GUILayout.Button(new GUIContent(partCategory.Name, partCategory.Name), isSelectedCategory ? this._s.STYLE_CategorySelected : this._s.STYLE_Category, new GUILayoutOption[0]))
				{
					this.CategoryManager.SelectedCategoy = (isSelectedCategory ? null : partCategory);
				}
				if (GUI.tooltip == partCategory.Name)
				{
					TipDisplayer.Instance.SetTip(new ToolTip(partCategory.ToolTip, 200f));
				}
			}
			GUILayout.EndHorizontal();
			this._selectablePartScroll = GUILayout.BeginScrollView(this._selectablePartScroll, new GUILayoutOption[0]);
			// partIndex counts every part, including filtered ones, so a part's tag matches its position
			// in the full list.
			int partIndex = 0;
			foreach (T t in parts)
			{
				if (this.CategoryManager.IsOk(t))
				{
					// Candidates rejected for the current slot are drawn locked and play the
					// failure sound when clicked. If such a candidate was the chosen one, it is
					// dropped from the selection.
					if (!this.FnPartAllowed(t, this.SelectedCurrentPartIndex))
					{
						if (GUILayout.Button(new GUIContent(this.FnGetName(t), "s" + partIndex.ToString()), this._s.STYLE_PartButtonLocked, new GUILayoutOption[0]))
						{
							GUISoundManager.GetSingleton().PlayFailure();
						}
						// With T constrained to class, == compares references here, so only the
						// same object counts as chosen.
						if (this.SelectedSelectablePart == t)
						{
                            this.SelectedSelectablePart = default(T);
                        }
					}
					else
					{
						if (GUILayout.Button(new GUIContent(this.FnGetName(t), "s" + partIndex.ToString()), (this.SelectedSelectablePart == t) ? this._s.STYLE_PartButtonSelected : this._s.STYLE_PartButton, new GUILayoutOption[0]))
						{
							// The first click chooses a candidate; a second click on it fits it
							// into the selected slot.
							if (this.SelectedSelectablePart == t)
							{
								this.ChangePart(this.SelectedCurrentPartIndex, t);
							}
							else
							{
								this.SelectedSelectablePart = t;
							}
						}
						if (GUI.tooltip == "s" + partIndex.ToString() && this.FnGetToolTip != null)
						{
							TipDisplayer.Instance.SetTip(new ToolTip(this.FnGetToolTip(t), 200f));
							this.MouseOverSelectablePart = t;
							this.MouseOverCurrentPart = default(T);
						}
					}
				}
				partIndex++;
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
		public T SelectedSelectablePart { get; set; }
        public T MouseOverSelectablePart { get; set; }
        /// <summary>
        /// The slot index advances before any check. After a candidate is fitted, the next slot is
        /// selected: slot 2 becomes 3, and the next draw clamps 3 to the last slot if it is past
        /// the end. A null part, a negative slot or a missing FnChangePart skips the callback, but
        /// the beep still plays.
        /// </summary>
        private void ChangePart(int currentPart, T part)
		{
			this.SelectedCurrentPartIndex++;
			GUISoundManager.GetSingleton().PlayBeep();
			if (object.ReferenceEquals(part, null) || currentPart < 0 || this.FnChangePart == null)
			{
				return;
			}
			this.FnChangePart(currentPart, part);
		}
		public static ILocFile _locFile;
		public Action<int, T> FnChangePart;
		public Func<T, int, bool> FnPartAllowed;
	}
}
