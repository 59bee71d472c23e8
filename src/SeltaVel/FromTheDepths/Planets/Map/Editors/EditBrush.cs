/*
 * Describes one map editing brush: its name, style and tip, five BrushVar settings, and optional
 * callbacks for left and right clicks on terrain elements, terrain edges and board sections, plus
 * GUI drawing callbacks. Radius settings are held as fractions of the board layout's terrain size
 * and are converted to metres on every read. GetBrushStrengthForRangeInMetres turns a distance
 * from the brush centre into a falloff weight.
 */
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Core.Help;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public class EditBrush
	{
		public string Name { get; set; }

		public GUIStyle GuiStyle { get; set; }

		public ToolTip ToolTip { get; set; }

		/// <summary>
		/// The terrain size is read afresh on each call, so a MaxRadius value of 0.5 with a terrain
		/// size of 2000 gives 1000 metres.
		/// </summary>
		public float MaxRadiusMetres
		{
			get
			{
				return this.MaxRadius.Value * WorldSpecification.i.BoardLayout.TerrainSize;
			}
		}

		public float InnerRadiusMetres
		{
			get
			{
				return this.InnerRadius.Value * WorldSpecification.i.BoardLayout.TerrainSize;
			}
		}

		public BrushVar MaxRadius { get; set; }

		public BrushVar InnerRadius { get; set; }

		public BrushVar Intensity { get; set; }

		public BrushVar LeftClickValue { get; set; }

		public BrushVar RightClickValue { get; set; }

		public EditBrush.TerrainEdgeFunction leftclick_fnTerrainEdge { get; set; }

		public EditBrush.TerrainEdgeFunction rightclick_fnTerrainEdge { get; set; }

		public EditBrush.EditTerrainInfoDelegate leftclick_fnTerrainElement { get; set; }

		public EditBrush.EditBoardSectionDelegate leftclick_fnBoardSection { get; set; }

		public EditBrush.EditTerrainInfoDelegate rightclick_fnTerrainElement { get; set; }

		public EditBrush.EditBoardSectionDelegate rightclick_fnBoardSection { get; set; }

		public EditBrush.BrushGuiDisplayTerrain guiTerrain { get; set; }

		public EditBrush.RushGuiDisplayBoardSection guiBoardSection { get; set; }

		/// <summary>
		/// All five BrushVar settings are created here, so none is null after construction; every
		/// callback stays null until it is assigned.
		/// </summary>
		public EditBrush(string name, ToolTip tooltip, GUIStyle style)
		{
			this.Name = name;
			this.ToolTip = tooltip;
			this.GuiStyle = style;
			this.MaxRadius = new BrushVar();
			this.InnerRadius = new BrushVar();
			this.Intensity = new BrushVar();
			this.LeftClickValue = new BrushVar();
			this.RightClickValue = new BrushVar();
		}

		/// <summary>
		/// Strength is 1 inside the inner radius and 0 beyond the max radius; in between,
		/// Interp.TwoPoints maps the range from 1 at the inner edge to 0 at the outer. With an
		/// inner radius of 100 m and a max of 300 m, 50 m gives 1 and 350 m gives 0.
		/// </summary>
		public float GetBrushStrengthForRangeInMetres(float range)
		{
			float result;
			if (range < this.InnerRadiusMetres)
			{
				result = 1f;
			}
			else if (range > this.MaxRadiusMetres)
			{
				result = 0f;
			}
			else
			{
				result = Interp.TwoPoints(this.InnerRadiusMetres, this.MaxRadiusMetres, 1f, 0f, range);
			}
			return result;
		}

		public bool FastUpdateSplat { get; set; }

		public bool IsEdgeTool { get; set; }

		public int PaletteSet { get; set; }

		public bool UsedOnTerrains { get; set; }

		public bool UsedOnMapBoardSections { get; set; }

		public delegate void BrushGuiDisplayTerrain(MapTerrainInfo T, Rect R);

		public delegate void RushGuiDisplayBoardSection(MapBoardSection MBS, Rect R);

		public delegate void TerrainEdgeFunction(MapTerrainInfo T, CompassPoint eC);

		public delegate void EditTerrainInfoDelegate(MapTerrainInfo T, float intensity);

		public delegate void EditBoardSectionDelegate(MapBoardSection MBS, float intensity);
	}
}
