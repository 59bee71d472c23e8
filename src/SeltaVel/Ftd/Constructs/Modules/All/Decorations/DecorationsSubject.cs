/*
 * Holds the decorations at one construct point and runs bulk actions on them: add, copy and paste
 * through a buffer shared by every instance, delete, mirror, remove untethered ones, and mass
 * paint with colours that can be restored. New decorations come from ConstructDecorations at the
 * stored point and are shown through Ui, which must be set before AddNewDecoration, PasteIn or
 * DeleteAll run.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.PopUps;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Decorations
{
	public class DecorationsSubject
	{
		public static ILocFile _locFile = Loc.GetFile("Decor_Decorations_Subject");

		public readonly AllConstructDecorations ConstructDecorations;

		private readonly Vector3i _point;

		public readonly List<Decoration> Decorations;

		public int MassPaintIndex { get; set; } = -1;

		public MultiDecorationEditor Ui { get; set; }

		private Dictionary<Decoration, int> _previousPaints = new Dictionary<Decoration, int>();

		public DecorationsSubject(AllConstructDecorations constructDecorations, Vector3i point, List<Decoration> decorationsAtPosition)
		{
			ConstructDecorations = constructDecorations;
			_point = point;
			if (decorationsAtPosition != null && decorationsAtPosition.Count > 0)
			{
				// The caller's list is copied, so later adds and removes here leave it unchanged.
				Decorations = new List<Decoration>(decorationsAtPosition);
			}
			else
			{
				Decorations = new List<Decoration>();
			}
		}

		public void AddNewDecoration()
		{
			if (CanAddNew())
			{
				Decoration decoration = ConstructDecorations.NewDecoration(_point);
				if (decoration != null)
				{
					Decorations.Add(decoration);
					Ui.DisplayAScreenForThis(decoration);
				}
			}
		}

		/// <summary>
		/// Static, so decorations copied at one point can be pasted at another; each CopyAll
		/// replaces the whole buffer.
		/// </summary>
		private static List<byte[]> _allCopiedData = new List<byte[]>();

		public void CopyAll()
		{
			_allCopiedData.Clear();
			foreach (Decoration decoration in Decorations)
			{
				uint uniqueId = decoration.UniqueId;
				// The id is zeroed while serialising, so the copied bytes carry zero rather than
				// this decoration's id, then put back.
				decoration.UniqueId = 0u;
				_allCopiedData.Add(CopyPaster.Copy(decoration));
				decoration.UniqueId = uniqueId;
			}
		}

		public void PasteIn()
		{
			// Each buffered entry makes one new decoration; entries for which NewDecoration
			// returns null are skipped.
			if (CanAddNew() && ReadyToPaste())
			{
				foreach (byte[] data in _allCopiedData)
				{
					Decoration decoration = ConstructDecorations.NewDecoration(_point);
					if (decoration != null)
					{
						// The new decoration's own id is saved and restored around Paste, so the
						// pasted data cannot replace it.
						uint uniqueId = decoration.UniqueId;
						decoration.UniqueId = 0u;
						CopyPaster.Paste(decoration, data);
						decoration.UniqueId = uniqueId;
						Decorations.Add(decoration);
						Ui.DisplayAScreenForThis(decoration);
					}
				}
			}
		}

		public bool ReadyToPaste()
		{
			return _allCopiedData.Count > 0;
		}

		public void DeleteAll()
		{
			foreach (Decoration decoration in Decorations)
			{
				decoration.Delete();
			}
			Decorations.Clear();
			Ui.AllDecorationsDeleted();
		}

		public bool CanAddNew()
		{
			return ConstructDecorations.CanAddHere(_point);
		}

		public void MirrorIt()
		{
			if (!MirroringEnabled())
			{
				return;
			}
			// Each mirrored point is cleared only once, so two decorations mirroring to the same
			// point don't remove each other's copies.
			HashSet<Vector3i> clearedPoints = new HashSet<Vector3i>();
			cBuild singleton = cBuild.GetSingleton();
			foreach (Decoration decoration in Decorations)
			{
				Vector3i mirroredPoint = (Vector3i)singleton.buildMarker.mirror.GetMirroredLocalPos((Vector3)decoration.TetherPoint.Us);
				if (clearedPoints.Add(mirroredPoint))
				{
					ConstructDecorations.RemoveDecorationsHere(mirroredPoint);
				}
				Decoration mirroredDecoration = ConstructDecorations.NewDecoration(mirroredPoint);
				if (mirroredDecoration != null)
				{
					decoration.Copy();
					mirroredDecoration.Paste();
					mirroredDecoration.Flip();
				}
			}
		}

		public bool MirroringEnabled()
		{
			return cBuild.GetSingleton().buildMarker.mirror.MirrorMode != 0;
		}

		public void RemoveUntethered()
		{
			List<Decoration> toDelete = new List<Decoration>();
			// Scans every decoration on the construct, not just this point's list; GetBlock
			// returning false counts as untethered.
			foreach (Decoration decoration in ConstructDecorations.DecorationList)
			{
				if (!decoration.GetBlock(out Block _))
				{
					toDelete.Add(decoration);
				}
			}
			if (toDelete.Count > 0)
			{
				// Deletion runs only if the user confirms; with nothing to delete, a failure sound
				// plays instead.
				GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_ConfirmDelete", "Confirm delete", true), _locFile.Format("Popup_ConfirmDelete_Tip", "Are you sure you want to delete {0} untethered decorations", toDelete.Count), delegate(bool b)
				{
					if (b)
					{
						foreach (Decoration untethered in toDelete)
						{
							untethered.Delete();
							Decorations.Remove(untethered);
						}
					}
				}, _locFile.Get("Popup_ConfirmDelete_Delete", "Delete them all", true), _locFile.Get("Popup_ConfirmDelete_Cancel", "Cancel", true)));
			}
			else
			{
				GUISoundManager.GetSingleton().PlayFailure();
			}
		}

		public void MassPaint(int i)
		{
			if (i >= 0)
			{
				foreach (Decoration decoration in Decorations)
				{
					// The first paint records the current colour. Later paints update it only when
					// the colour differs from the last mass paint index, meaning it was changed
					// since. Example: colour 3, paint 5 stores 3; paint 7 sees 5 equal to
					// MassPaintIndex and keeps 3.
					if (!_previousPaints.TryGetValue(decoration, out int value))
					{
						_previousPaints.Add(decoration, decoration.Color.Us);
					}
					else if (decoration.Color.Us != MassPaintIndex)
					{
						_previousPaints[decoration] = decoration.Color.Us;
					}
					decoration.Color.Us = i;
				}
			}
			else
			{
				// A negative index restores every recorded colour; entries are never removed, so
				// decorations remembered earlier are restored too.
				foreach (KeyValuePair<Decoration, int> previousPaint in _previousPaints)
				{
					previousPaint.Key.Color.Us = previousPaint.Value;
				}
			}
			MassPaintIndex = i;
		}
	}
}
