/*
 * Draws a map-editor panel for adjusting the relationship between two factions. On each GUI pass
 * the relationship matrix lets the user pick a pair, which is written back into
 * relationshipSelected by ref. When that pair has valid ids, eight buttons appear in two rows, and
 * a click applies its signed amount to the faction relationships of the current instance
 * specification. The static constructor loads the localisation file that every label and tooltip
 * reads from.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Relations;
using SeltaVel.ScriptableObjects;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Ui.Tips;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public class MapInstanceEditor_FactionRelationships : MapEditorSubGUI
	{
		static MapInstanceEditor_FactionRelationships()
		{
			_locFile = Loc.GetFile("Maps_MapInstanceEditor_FactionRelationships");
		}

		public MapInstanceEditor_FactionRelationships()
		{
			_s = FromTheDepths.Game.LazyLoader.MapEditor_Relationships.Get();
		}

		public override void GUIEntry()
		{
			Gui_RelationshipPanel();
		}

		public override void NotInUse()
		{
		}

		public override void RegularUpdateEntry()
		{
		}

		public override void OnGuiActive()
		{
		}

		private void Gui_RelationshipPanel()
		{
			// The selection is passed by ref so that a pick made in the matrix carries over to
			// later GUI passes.
			RelatiionshipMatrixShower.ShowRelationshipPanel(S.Unscale(_s.R_SelectPanel), ref relationshipSelected);

			// Every path reaches the EndArea at the end of this method, which keeps the GUILayout
			// begin and end calls paired.
			UnityEngine.GUILayout.BeginArea(S.Unscale(_s.R_EditPanel), SO.STYLE_Panel);

			PairOfObjectIds id = PairOfObjectIds.NoLinkage;

			bool display = false;

			if (relationshipSelected.ValidIds)
			{
				display = true;
				id = relationshipSelected;
			}
			else
			{
				display = false;
				id = PairOfObjectIds.NoLinkage;
			}

			// With a valid pair, the top row raises the relationship and the bottom row lowers it,
			// by the same four amounts.
			if (id.ValidIds)
			{
				if (display)
				{
					UnityEngine.GUILayout.BeginHorizontal();

					Button(1f, id);
					Button(5f, id);
					Button(10f, id);
					Button(20f, id);

					UnityEngine.GUILayout.EndHorizontal();

					UnityEngine.GUILayout.BeginHorizontal();

					Button(-1f, id);
					Button(-5f, id);
					Button(-10f, id);
					Button(-20f, id);

					UnityEngine.GUILayout.EndHorizontal();
				}
				else
				{
					UnityEngine.GUILayout.Box(_locFile.Get("Box_RelationshipChangingOptions", "Click to show show the relationship changing options"));
				}
			}

			UnityEngine.GUILayout.EndArea();
		}

		private void Button(float change, PairOfObjectIds relationship)
		{
			bool changed = false;

			// A positive amount gets a NewButton labelled, for example, "+5". Any other amount,
			// zero included, gets the delete-style button with its value negated for display, so
			// -5 shows as "-5".
			if (change > 0f)
			{
				if (SeltaVel.Ui.Layouts.MapEditorGuiCommon.NewButton(_locFile.Format("Button_PlusChange", "+{0}", change), new SeltaVel.Ui.Tips.ToolTip(_locFile.Format("Button_PlusChange_Tip", "Increase the relationship by {0}", change))))
				{
					changed = true;
				}
			}
			else
			{
				if (SeltaVel.Ui.Layouts.MapEditorGuiCommon.DeleteButton(_locFile.Format("Button_MinusChange", "-{0}", -change), new SeltaVel.Ui.Tips.ToolTip(_locFile.Format("Button_MinusChange_Tip", "Decrease the relationship by {0}", -change))))
				{
					changed = true;
				}
			}

			if (changed)
			{
				// The change keeps its sign, so a delete-style button lowers the relationship by
				// the amount it shows.
				InstanceSpecification.i.Factions.Relationships.ChangeRelationship(relationship.One, relationship.Two, change);
			}
		}

		public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

		/// <summary>
		/// Starts as NoLinkage, so no change buttons show until a pair is picked.
		/// </summary>
		private PairOfObjectIds relationshipSelected = PairOfObjectIds.NoLinkage;

		/// <summary>
		/// Set in the constructor from the lazy loader, and supplies the rectangles for the select
		/// and edit panels.
		/// </summary>
		private SO_MapEditorRelationships _s = null;
	}
}
