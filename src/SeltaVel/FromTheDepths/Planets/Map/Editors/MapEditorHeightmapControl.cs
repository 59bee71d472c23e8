/*
 * Provides the heightmap tab of the map editor. The constructor builds a set of brushes that edit
 * per-segment terrain values (base height, height scale, biome, edges, Perlin settings) and
 * registers them with a MapEdit, which handles the palette, input and per-segment GUI.
 * RegularUpdateEntry passes input to MapEdit unless the map teleporter is primed, then advances a
 * delayed caller. That caller periodically flushes height and splat changes into one MapGenerator
 * shared by every instance. GUIEntry draws the palette, a settings panel with a water toggle, the
 * teleporter icon and reference-frame markers.
 */
using SeltaVel;
using SeltaVel.Core.Help;
using SeltaVel.Core.UiSounds;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Maps.Generation;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public class MapEditorHeightmapControl : MapEditorSubGUI
	{
		/// <summary>
		/// Shared by all instances and loaded once in the static constructor. Every brush name,
		/// tooltip and panel label is looked up here by key, with an English fallback.
		/// </summary>
		public static ILocFile _locFile;
		
		/// <summary>
		/// Style and layout asset. It is loaded in the constructor before any brush is built,
		/// because each brush reads its button style from it; GUIEntry also reads its panel
		/// rectangles.
		/// </summary>
		private SO_MapEditorHeightmap _s = null;
		
		/// <summary>
		/// Holds the three flush callbacks; it is advanced only from RegularUpdateEntry.
		/// </summary>
		private DelayedFunctionCaller<ITimeStep> _delayedCaller;
        
        /// <summary>
        /// Owns every brush added in the constructor and receives the update, GUI and not-in-use
        /// calls forwarded by this class.
        /// </summary>
        public IMapEdit iEdit;
        /// <summary>
        /// Static, so all heightmap controls flush into the same generator.
        /// </summary>
        public static MapGenerator _ourMapGenerator;
        
		static MapEditorHeightmapControl()
		{
			_ourMapGenerator = new MapGenerator();
			_locFile         = Loc.GetFile("Maps_MapEditor_HeightmapControl");
		}
		
		
						
		public MapEditorHeightmapControl(SO_MapEditor SO)
		{
			{
				// SO is assigned first because MapEdit is built from it, and
				// Gui_DisplaySettingsPanel later reads SO.STYLE_Panel.
				this.SO = SO;
                iEdit = new MapEdit(SO);
				_s    = LazyLoader.MapEditor_Heightmap.Get();
				
				// Height changes are flushed with a period of 1, whichever brush is selected.
				_delayedCaller  = new DelayedFunctionCaller<ITimeStep>();
				_delayedCaller.Add(new DelayedFunction<ITimeStep>
				{
					FunctionToCall = FlushChangesHeight,
					Period         = 1
				});
				
				
				_delayedCaller.Add(new DelayedFunction<ITimeStep>
				{
					FunctionToCall = FlushChangeSplat,
					Period         = 1
				});
				

				// Uses a period of 5 against 1 for FlushChangeSplat. The two splat callbacks test
				// opposite conditions on the selected brush, so only one of them ever flushes: the
				// fast one for brushes marked FastUpdateSplat, and this slower one otherwise.
				_delayedCaller.Add(new DelayedFunction<ITimeStep>
				{
					FunctionToCall = FlushChangeSplatUncommon,
					Period         = 5
				});

				// Left click adds i/50 to base height and right click subtracts it, clamped to
				// [-1, 1]. For example, base 0.99 with i = 1 gives 1.01, which clamps to 1.
				EditBrush raiseLowerHeightBrush = new EditBrush(
				_locFile.Get("Brush_LowerBaseHeight", "Raise and Lower Base Height"), 
				new ToolTip(_locFile.Get("Brush_LowerBaseHeight_Tip", "Raise (left click) and lower (right click) the terrain's base height"), 200f), 
				_s.STYLE_RaiseLowerBaseHeight)
				{
					leftclick_fnTerrainElement = delegate(MapTerrainInfo T, float i)
					{
						T.BaseHeight = Mathf.Clamp(T.BaseHeight + i/50f, -1, 1);
					},
					rightclick_fnTerrainElement = delegate(MapTerrainInfo T, float i)
					{
						T.BaseHeight = Mathf.Clamp(T.BaseHeight - i/50f, -1, 1);
					},
					leftclick_fnBoardSection = delegate(MapBoardSection T, float i)
					{
						
					},
					rightclick_fnBoardSection = delegate(MapBoardSection T, float i)
					{
						
					},
					MaxRadius = new BrushVar{Name = _locFile.Get("Brush_LowerBaseHeight_Radius", "Radius"), Used = true, Value = 1, Min = 0.5f, Max = 10, ToolTip = new ToolTip(_locFile.Get("Brush_LowerBaseHeight_Radius_Tip", "The radius of terrain segments who's value will be adjusted"), 200f)},
					InnerRadius = new BrushVar{Name = _locFile.Get("Brush_LowerBaseHeight_InnerRadius", "Inner Radius"), Used = true, Value = 0, Min = 0, Max = 10, ToolTip = new ToolTip(_locFile.Get("Brush_LowerBaseHeight_InnerRadius_Tip", "Set this to the max radius to remove the gradual edge effects"), 200f)},
					Intensity = new BrushVar{Name = _locFile.Get("Brush_LowerBaseHeight_Intensity", "Intensity"), Used = true, Value = 1f, Min = 0f, Max = 1f, ToolTip = new ToolTip(_locFile.Get("Brush_LowerBaseHeight_Intensity_Tip", "Lower the intensity to change the height gradually"), 200f)},
					guiTerrain = delegate(MapTerrainInfo T, Rect R)
					{
						// Shows each segment's base height, rounded through Rounding.R1, in its
						// cell.
						GUI.Label(R, Rounding.R1(T.BaseHeight).ToString(), _s.STYLE_EditLabel);
					},
					PaletteSet = 1,
					UsedOnTerrains = true
				};
				
				// Keeps inner radius at or below max radius. Dragging inner to 4 while max is 2
				// raises max to 4; the slider value itself is returned unchanged.
				raiseLowerHeightBrush.InnerRadius.SliderFn = delegate(float f)
				{
					raiseLowerHeightBrush.MaxRadius.Value = Mathf.Max(f, raiseLowerHeightBrush.MaxRadius.Value);
					return f;
				};
				// This is the reverse coupling. Dragging max to 3 while inner is 5 lowers inner to
				// 3.
				raiseLowerHeightBrush.MaxRadius.SliderFn = delegate(float f)
				{
					raiseLowerHeightBrush.InnerRadius.Value = Mathf.Min(f, raiseLowerHeightBrush.InnerRadius.Value);
					return f;
				};
				iEdit.AddBrush(raiseLowerHeightBrush);
				
				
				// Left click moves base height 5% of the way toward i; right click sets it to i
				// exactly. No clamp is applied here; the Intensity slider (-1 to 1) serves as the
				// target height. For example, from 0 toward 1 a click gives 0.05, then 0.0975.
				EditBrush shiftHeightBrush = new EditBrush(
				_locFile.Get("Brush_ShiftBaseHeight", "Shift base height towards"), 
				new ToolTip(_locFile.Get("Brush_ShiftBaseHeight_Tip", "Left click will move the base height towards this value. Right click will just apply the value. Set the inner radius to the outer radius unless you want to create sloped edge effects."), 200f), 
				_s.STYLE_ShiftBaseHeight)
				{
					leftclick_fnTerrainElement = delegate(MapTerrainInfo T, float i)
					{
						T.BaseHeight = T.BaseHeight + (i - T.BaseHeight) * 0.05f;
					},
					rightclick_fnTerrainElement = delegate(MapTerrainInfo T, float i)
					{
						T.BaseHeight = i;
					},
					leftclick_fnBoardSection = delegate(MapBoardSection T, float i)
					{
						
					},
					rightclick_fnBoardSection = delegate(MapBoardSection T, float i)
					{
						
					},
					MaxRadius = new BrushVar{Name = _locFile.Get("Brush_ShiftBaseHeight_Radius", "Radius"), Used = true, Value = 1, Min = 0.5f, Max = 10, ToolTip = new ToolTip(_locFile.Get("Brush_ShiftBaseHeight_Radius_Tip", "The radius of terrain segments who's value will be adjusted"), 200f)},
					InnerRadius = new BrushVar{Name = _locFile.Get("Brush_ShiftBaseHeight_InnerRadius", "Inner Radius"), Used = true, Value = 0, Min = 0, Max = 10, ToolTip = new ToolTip(_locFile.Get("Brush_ShiftBaseHeight_InnerRadius_Tip", "Set this to the max radius to remove the gradual edge effects"), 200f)},
					Intensity = new BrushVar{Name = _locFile.Get("Brush_ShiftBaseHeight_Height", "Height to move to"), Used = true, Value = 1f, Min = -1f, Max = 1f, ToolTip = new ToolTip(_locFile.Get("Brush_ShiftBaseHeight_Height_Tip", "The relative height to scale to."), 200f)},
					guiTerrain = delegate(MapTerrainInfo T, Rect R)
					{
						GUI.Label(R, Rounding.R1(T.BaseHeight).ToString(), _s.STYLE_EditLabel);
					},
					PaletteSet = 1,
					UsedOnTerrains = true
				};
				
				shiftHeightBrush.InnerRadius.SliderFn = delegate(float f)
				{
					shiftHeightBrush.MaxRadius.Value = Mathf.Max(f, shiftHeightBrush.MaxRadius.Value);
					return f;
				};
				shiftHeightBrush.MaxRadius.SliderFn = delegate(float f)
				{
					shiftHeightBrush.InnerRadius.Value = Mathf.Min(f, shiftHeightBrush.InnerRadius.Value);
					return f;
				};
				iEdit.AddBrush(shiftHeightBrush);
				
				
				// Works like the base-height brush but on HeightScale, clamped to [0, 1]. For
				// example, 0.5 with i = 1 becomes 0.52 on left click and 0.48 on right click.
				EditBrush heightScaleBrush = new EditBrush(
				_locFile.Get("Brush_RaiseAndLower", "Raise and Lower Height Scale"), 
				new ToolTip(_locFile.Get("Brush_RaiseAndLower_Tip", "Raise (left click) and lower (right click) the terrain's height scale. Increase to make higher hills and decrease to make land flat."), 200f), 
				_s.STYLE_RaiseLowerHeightScale)
				{
					leftclick_fnTerrainElement = delegate(MapTerrainInfo T, float i)
					{
						T.HeightScale = Mathf.Clamp(T.HeightScale + i/50f, 0f, 1f);
					},
					rightclick_fnTerrainElement = delegate(MapTerrainInfo T, float i)
					{
						T.HeightScale = Mathf.Clamp(T.HeightScale - i/50f, 0f, 1f);
					},
					leftclick_fnBoardSection = delegate(MapBoardSection T, float i)
					{
						
					},
					rightclick_fnBoardSection = delegate(MapBoardSection T, float i)
					{
						
					},
					MaxRadius = new BrushVar{Name = _locFile.Get("Brush_RaiseAndLower_Radius", "Radius"), Used = true, Value = 1, Min = 1f, Max = 10, ToolTip = new ToolTip(_locFile.Get("Brush_RaiseAndLower_Radius_Tip", "The radius of terrain segments who's value will be adjusted"), 200f)},
					InnerRadius = new BrushVar{Name = _locFile.Get("Brush_RaiseAndLower_InnerRadius", "Inner Radius"), Used = true, Value = 0, Min = 0, Max = 10, ToolTip = new ToolTip(_locFile.Get("Brush_RaiseAndLower_InnerRadius_Tip", "Set this to the max radius to remove the gradual edge effects"), 200f)},
					Intensity = new BrushVar{Name = _locFile.Get("Brush_RaiseAndLower_Intensity", "Intensity"), Used = true, Value = 1, Min = 0f, Max = 1f, ToolTip = new ToolTip(_locFile.Get("Brush_RaiseAndLower_Intensity_Tip", "Lower the intensity to change the height gradually"), 200f)},
					guiTerrain = delegate(MapTerrainInfo T, Rect R)
					{
						GUI.Label(R, Rounding.R1(T.HeightScale).ToString(), _s.STYLE_EditLabel);
					},
					PaletteSet = 1,
					UsedOnTerrains = true
				};
				
				heightScaleBrush.InnerRadius.SliderFn = delegate(float f)
				{
					heightScaleBrush.MaxRadius.Value = Mathf.Max(f, heightScaleBrush.MaxRadius.Value);
					return f;
				};
				heightScaleBrush.MaxRadius.SliderFn = delegate(float f)
				{
					heightScaleBrush.InnerRadius.Value = Mathf.Min(f, heightScaleBrush.InnerRadius.Value);
					return f;
				};
				iEdit.AddBrush(heightScaleBrush);

				// FastUpdateSplat is set, so while this brush is selected splat changes flush
				// through the period-1 callback instead of the period-5 one.
				EditBrush biomeBrush = new EditBrush(
				_locFile.Get("Brush_BiomeSelector", "Biome Selector"), 
				new ToolTip(_locFile.Get("Brush_BiomeSelector_Tip", "Paint two biomes with left and right click."), 200f), 
				_s.STYLE_BiomeChange)
				{
					MaxRadius = new BrushVar{Name = _locFile.Get("Brush_BiomeSelector_Radius", "Radius"), Used = true, Value = 1, Min = 0.5f, Max = 10, ToolTip = new ToolTip(_locFile.Get("Brush_BiomeSelector_Radius_Tip", "The radius of terrain segments who's biome will be adjusted"), 200f)},
					LeftClickValue = new BrushVar{Name = _locFile.Get("Brush_BiomeSelector_LeftBiome", "Left biome"), Used = true, Value = 1f, Min = 0, Max = 4, ToolTip = new ToolTip(_locFile.Get("Brush_BiomeSelector_LeftBiome_Tip", "The biome placed with left click"), 200f)},
					RightClickValue = new BrushVar{Name = _locFile.Get("Brush_BiomeSelector_RightBiome", "Right biome"), Used = true, Value = 1f, Min = 0, Max = 4, ToolTip = new ToolTip(_locFile.Get("Brush_BiomeSelector_RightBiome_Tip", "The biome placed with left click"), 200f)},
					FastUpdateSplat = true,
					PaletteSet = 1,
					UsedOnTerrains = true
				};
				// Handlers are attached after construction because they read biomeBrush's own
				// slider values. The float is cast to int and then to enumBiome. Edges are then
				// recomputed for the new biome.
				biomeBrush.leftclick_fnTerrainElement = delegate(MapTerrainInfo T, float i)
				{
					T.Biome = (enumBiome)(int)biomeBrush.LeftClickValue.Value;
					T.SetEdgesBasedOnBiome();	
				};
				biomeBrush.rightclick_fnTerrainElement = delegate(MapTerrainInfo T, float i)
				{
					T.Biome = (enumBiome)(int)biomeBrush.RightClickValue.Value;
					T.SetEdgesBasedOnBiome();	
				};
				// Rounds the slider so the int cast gets a whole number. 2.6 becomes 3, where a
				// bare cast would give 2.
				biomeBrush.LeftClickValue.SliderFn = (float f) => Mathf.Round(f);
				biomeBrush.RightClickValue.SliderFn = (float f) => Mathf.Round(f);
				iEdit.AddBrush(biomeBrush);

				
				// Acts per segment: left click calls MergeEdges and right click calls
				// UnmergeEdges. Its board-section handlers do nothing.
				EditBrush b  = new EditBrush(
				_locFile.Get("Brush_EdgeMerger", "Edge merger"), 
				new ToolTip(_locFile.Get("Brush_EdgeMerger_Tip", "Merge terrain segments so that their edges are linked with left click, and remove all merging with right click"), 200f), 
				_s.STYLE_EdgeMerge)
				{
					leftclick_fnTerrainElement = delegate(MapTerrainInfo T, float i)
					{T.MergeEdges();},
					rightclick_fnTerrainElement = delegate(MapTerrainInfo T, float i)
					{T.UnmergeEdges();},
					leftclick_fnBoardSection = delegate(MapBoardSection T, float i)
					{
						
					},
					rightclick_fnBoardSection = delegate(MapBoardSection T, float i)
					{
						
					},
					MaxRadius = new BrushVar{Name = _locFile.Get("Brush_EdgeMerger_Radius", "Radius"), Used = true, Value = 1f, Min = 1, Max = 10, ToolTip = new ToolTip(_locFile.Get("Brush_EdgeMerger_Radius_Tip", "The radius of terrain segments who's value will be adjusted"), 200f)},
					PaletteSet = 1,
					UsedOnTerrains = true
				};
				iEdit.AddBrush(b);
				
				// Marked IsEdgeTool, and its per-segment and board-section handlers are empty, so
				// it works only through the edge callbacks attached below.
				EditBrush riverBrush = new EditBrush(
				_locFile.Get("Brush_RiverTool", "River tool"), 
				new ToolTip(_locFile.Get("Brush_RiverTool_Tip", "Left click to place a river on the edge between two board sections. This tool can be used for multiple purposes as it simply sets the approximate height of the edge between two terrain segments. Right click removes the merge."), 200f), 
				_s.STYLE_RiverTool)
				{
					IsEdgeTool = true,
					leftclick_fnTerrainElement = delegate(MapTerrainInfo T, float i)
					{
					},
					rightclick_fnTerrainElement = delegate(MapTerrainInfo T, float i)
					{
					},
					leftclick_fnBoardSection = delegate(MapBoardSection T, float i)
					{
						
					},
					rightclick_fnBoardSection = delegate(MapBoardSection T, float i)
					{
						
					},
					LeftClickValue = new BrushVar{Name = _locFile.Get("Brush_RiverTool_RiverHeight", "River height"), Min = -1, Max = 1, Value = -1, Used = true, ToolTip = new ToolTip(_locFile.Get("Brush_RiverTool_RiverHeight_Tip", "The height (from -1 to 1) of the river element"), 200f)},
					PaletteSet = 1,
					UsedOnTerrains = true
				};
				// Sets the clicked edge to the River height slider value (-1 to 1), then calls
				// SetEdgesBasedOnBiome.
				riverBrush.leftclick_fnTerrainEdge = (T, eC) =>
				{T.SetEdge(eC, riverBrush.LeftClickValue.Value);
					T.SetEdgesBasedOnBiome();
				};
				// Sets the clicked edge to 0, then calls SetEdgesBasedOnBiome.
				riverBrush.rightclick_fnTerrainEdge = (T, eC) =>
				{T.SetEdge(eC, 0);
					T.SetEdgesBasedOnBiome();
				};
				iEdit.AddBrush(riverBrush);

				// Left click only, with no right-click handler. It writes the slider value, 1 to
				// 8, as the segment's PerlinFrequency.
				EditBrush frequencyBrush = new EditBrush(
				_locFile.Get("Brush_FrequencyBrush", "Frequency brush"), 
				new ToolTip(_locFile.Get("Brush_FrequencyBrush_Tip", "Left click to set the Perlin noise frequency. The higher it is the more rough the landscape will be"), 200f), 
				_s.STYLE_Frequency)
				{
					LeftClickValue = new BrushVar{Name = _locFile.Get("Brush_FrequencyBrush_Frequency", "Frequency"), Min = 1, Max = 8, Value = 5, Used = true, ToolTip = new ToolTip(_locFile.Get("Brush_FrequencyBrush_Frequency_Tip", "The frequency of the Perlin noise terrain generation"), 200f)},
					guiTerrain = delegate(MapTerrainInfo T, Rect R)
					{
						GUI.Label(R, Rounding.R0(T.PerlinFrequency).ToString());
					},
					MaxRadius = new BrushVar{Name = _locFile.Get("Brush_FrequencyBrush_Radius", "Radius"), Min = 0.5f, Max = 10, Value = 1, Used = true, ToolTip = new ToolTip(_locFile.Get("Brush_FrequencyBrush_Radius_Tip", "The radius of affected terrain segments"), 200f)},
					PaletteSet = 1, 
					UsedOnTerrains = true
				};
				// Rounds the slider so the int cast below stores the nearest whole frequency.
				frequencyBrush.LeftClickValue.SliderFn = f => Mathf.Round(f);
				frequencyBrush.leftclick_fnTerrainElement = delegate(MapTerrainInfo T, float i)
				{
					T.PerlinFrequency = (int)frequencyBrush.LeftClickValue.Value;
				};
				
				iEdit.AddBrush(frequencyBrush);
				// Same pattern as the frequency brush, but writes PerlinOctaves, ranging from 1 to
				// 6.
				EditBrush octaveBrush = new EditBrush(
				_locFile.Get("Brush_OctaveBrush", "Octave brush"), 
				new ToolTip(_locFile.Get("Brush_OctaveBrush_Tip", "Left click to set the Perlin noise octaves. The higher it is the more 'layers' of noise will be added."), 200f), 
				_s.STYLE_Octaves)
				{
					LeftClickValue = new BrushVar{Name = _locFile.Get("Brush_OctaveBrush_Octaves", "Octaves"), Min = 1, Max = 6, Value = 5, Used = true, ToolTip = new ToolTip(_locFile.Get("Brush_OctaveBrush_Octaves_Tip", "The number of octaves of the Perlin noise terrain generation"), 200f)},
					guiTerrain = delegate(MapTerrainInfo T, Rect R)
					{
						GUI.Label(R, Rounding.R0(T.PerlinOctaves).ToString());
					},
					MaxRadius = new BrushVar{Name = _locFile.Get("Brush_OctaveBrush_Radius", "Radius"), Min = 0.5f, Max = 10, Value = 1, Used = true, ToolTip = new ToolTip(_locFile.Get("Brush_OctaveBrush_Radius_Tip", "The radius of affected terrain segments"), 200f)},
					PaletteSet = 1, 
					UsedOnTerrains = true
				};
				// Rounds the slider value, as for frequency, so the int cast keeps the nearest
				// octave count.
				octaveBrush.LeftClickValue.SliderFn = f => Mathf.Round(f);
				octaveBrush.leftclick_fnTerrainElement = delegate(MapTerrainInfo T, float i)
				{
					T.PerlinOctaves = (int)octaveBrush.LeftClickValue.Value;
				};
				iEdit.AddBrush(octaveBrush);
			}
		}
		
		public override void OnGuiActive()
		{
	
		}
	
		/// <summary>
		/// While the teleporter is primed, brush input is skipped. The delayed caller below still
		/// advances by Time.deltaTime, so edits already made keep being flushed.
		/// </summary>
		public override void RegularUpdateEntry()
		{
            if (!MapTeleporter.Instance.Primed)
            {
                iEdit.RegularUpdate_Entry();
            }

			_delayedCaller.PassageOfTIme(new TimeStep(Time.deltaTime));
		}
		
        public void FlushChangesHeight(ITimeStep dt)
        {
            // Runs on every period-1 tick, even when nothing was edited.
            _ourMapGenerator.FlushChangesHeight(false);
        }

        public void FlushChangeSplat(ITimeStep dt)
        {
            // With no brush selected this does nothing; FlushChangeSplatUncommon covers that case.
            if (iEdit.Palette.Selected != null && iEdit.Palette.Selected.FastUpdateSplat)
                _ourMapGenerator.FlushChangeSplat();
        }

        public void FlushChangeSplatUncommon(ITimeStep dt)
        {
            // This covers a null selection and any brush without FastUpdateSplat.
            if (iEdit.Palette.Selected == null || !iEdit.Palette.Selected.FastUpdateSplat)
            {
				_ourMapGenerator.FlushChangeSplat();
            }
        }
		
        /// <summary>
        /// The palette and brush GUI are hidden while the teleporter is primed. The settings panel,
        /// teleporter icon and reference frames are drawn every time.
        /// </summary>
        public override void GUIEntry()
        {
            if (!MapTeleporter.Instance.Primed)
            {
                iEdit.DisplayPalette(_s.R_Palette.Unscale(), 1);
                iEdit.Gui_Entry();
            }
            Gui_DisplaySettingsPanel();
            MapTeleporter.Instance.DisplayIcon(_s.R_TeleportIconPosition.Unscale());
            RefFrameDisplay.DisplayInstancesWithReferenceFramesOnMap();
        }

        /// <summary>
        /// Forwarded so MapEdit can react when this tab stops being used.
        /// </summary>
        public override void NotInUse()
        {
            iEdit.NotInUse();
        }

        private void Gui_DisplaySettingsPanel()
        {
            // GUILayout requires BeginArea to be paired with the EndArea below, even when the
            // button is not clicked.
            GUILayout.BeginArea(_s.R_SettingsPanel.Unscale(), _locFile.Get("Area_Settings", "Settings"), SO.STYLE_Panel);
            if (GUILayout.Button(_locFile.Get("Button_ToggleWaterVisibility", "Toggle water visibility")))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                MapSingleton.GetSingleton().ToggleWater();
            }
            GUILayout.EndArea();
        }
		/// <summary>
		/// Callback signatures that take the board-and-terrain coordinate v4, the mouse position
		/// and a terrain position. One form adds an intensity; the edge form adds the compass point
		/// of the edge.
		/// </summary>
		public delegate void TerrainFn(BoardAndTerrainCoord v4, Vector3 mouseGP, Vector3 terrainP, float intensity);
		public delegate void TerrainEdgeFn(BoardAndTerrainCoord v4, Vector3 mouseGP, Vector3 terrainEdgeP, CompassPoint eC);
	}
}
