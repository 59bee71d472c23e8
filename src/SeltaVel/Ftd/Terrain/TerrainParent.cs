/*
 * Manages one pooled terrain tile. A pool hands it a MapTerrainInfo through KickOffGeneration,
 * ApplyHeightmap builds or reuses a Unity Terrain from the supplied heights and centres it on the
 * tile's position, and SetTextured switches it on and marks it Finished. The MapInfoLatch set up
 * in Awake links the tile and its map info in both directions, and height queries go through
 * GetHeightValueFromTerrain, which reads via that latch. Every half second a Finished tile is
 * shown when the camera comes within range and hidden when it leaves, unless
 * TerrainPool.TestIfNeeded reports something over it. Other methods convert between world
 * positions and heightmap cells, test cells for flatness, paint a building texture into the splat
 * map, and raise or lower small blocks of heights.
 */
using System;
using System.Linq;
using SeltaVel.Core.Logger;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.FromTheDepths.Planets.Map;
using UnityEngine;

namespace SeltaVel.Ftd.Terrain
{
	public class TerrainParent : ThreadedGameObject
	{
		/// <summary>
		/// Unity terrain component, created once by ApplyHeightmap and reused for every later
		/// assignment; GlobalPosToTerrain, the splat methods and the raise and lower methods use it
		/// without a null check, so ApplyHeightmap must have run first.
		/// </summary>
		public UnityEngine.Terrain myTerrain;

		/// <summary>
		/// Heightmap data behind myTerrain, built lazily by MakeTerrainData on the first
		/// ApplyHeightmap.
		/// </summary>
		public TerrainData myTerrainData;

		/// <summary>
		/// Number of splat layers that SplatToIndex clears; GetBuildingSplat sets it from the
		/// terrain's prototype count.
		/// </summary>
		public int numberTextures;

		/// <summary>
		/// Splat layer used for paved building ground; 0 means not yet looked up, so
		/// GetBuildingSplat repeats its search while it is 0.
		/// </summary>
		public int buildingSplatIndex;

		/// <summary>
		/// Link to the map tile this terrain shows; while it is latched, that tile's
		/// TerrainParentLatch points back here through the delegates set in Awake.
		/// </summary>
		public GenericLatch<MapTerrainInfo> MapInfoLatch
		{
			get;
			private set;
		} 

		/// <summary>
		/// Lifecycle: Idle until KickOffGeneration sets Generating, HeightmapSet after
		/// ApplyHeightmap, Finished after SetTextured, and back to Idle through
		/// DisableAndWaitForNewAssignment; only Finished tiles are shown or hidden by camera
		/// distance.
		/// </summary>
		public TerrainGenerationState State = TerrainGenerationState.Idle;

		/// <summary>
		/// Reset by RegisterAsDesired; TerrainPool.GetAvailable recycles the Finished tile with the
		/// largest elapsed time.
		/// </summary>
		private GameTime _lastUsed = new GameTime();

		/// <summary>
		/// Heights from the last ApplyHeightmap, kept for one GetHeightmap call, which hands them
		/// over and clears this field.
		/// </summary>
		private float[,] _heightMapForTexturing = null;

		public override void Awake()
		{
			// The first delegate runs on latching and the second on unlatching, so the map info's
			// TerrainParentLatch follows this latch without separate bookkeeping.
			this.MapInfoLatch = new GenericLatch<MapTerrainInfo>(delegate(MapTerrainInfo them)
			{
				them.TerrainParentLatch.LatchToThis(this);
			}, delegate(MapTerrainInfo them)
			{
				them.TerrainParentLatch.Unlatch();
			});
			base.Awake();
			// Positions are tracked in the main planet frame from this transform, which
			// MoveIntoPosition later drives through GlobalPosition.
			base.SetFrame(new GlobalPositionFromTransform(PlanetList.MainFrame, base.transform));
			GameEvents.Half_Second.RegWithEvent(new Action<ITimeStep>(this.AnalyseDistanceFromCamera));
			GameEvents.UniverseChange.RegWithEvent(new Action(OnChangeOfPlanet), false);
		}

		private void OnChangeOfPlanet()
		{
		}

		/// <summary>
		/// Runs every half second and does nothing while the world map menu is open; it only
		/// toggles Finished tiles, so tiles still generating are left alone.
		/// </summary>
		private void AnalyseDistanceFromCamera(ITimeStep dt)
		{
			if (!WorldMap.Instance.MenuActive)
			{
				if (State == TerrainGenerationState.Finished)
				{
					if (!this.gameObject.activeSelf)
					{
						if (InRange())
						{
							this.gameObject.SetActive(true);
						}
					}
					else
					{
						if (this.gameObject.activeSelf)
						{
							if (!InRange())
							{
								// An out-of-range tile stays active while a constructable or the
								// local player is over its square.
								if (!TerrainPool.TestIfNeeded(this))
								{
									this.gameObject.SetActive(false);
								}
							}
						}
					}
				}
			}
		}

		private bool InRange()
		{
			Vector3 distance = CameraManager.GetSingleton().Position - transform.position;
			distance.y = 0; // ignore y distance
			float magnitude = distance.magnitude;

			float radius = WorldSpecificationBoardLayout.VisibleRadiusMaximum;
			float terrainSize = WorldSpecification.i.BoardLayout.TerrainSize;
			// Turns the tile side into its half diagonal, the farthest a corner lies from the
			// centre; for example, a side of 1000 gives sqrt(2,000,000)/2 ≈ 707, so the tile
			// counts as in range while the camera is within VisibleRadiusMaximum + 707
			// horizontally.
			terrainSize = Mathf.Sqrt(terrainSize*terrainSize*2f)/2f;
			return magnitude < radius + terrainSize;
		}

		public float TimeSinceSpawned
		{
			get { return _lastUsed.Since; }
		}

		public void RegisterAsDesired()
		{
			this._lastUsed.Now();
		}

		/// <summary>
		/// Latching also links the map info back to this tile, and the state change removes the
		/// tile from the Idle picks of TerrainPool.GetAvailable.
		/// </summary>
		public void KickOffGeneration(MapTerrainInfo T)
		{
			MapInfoLatch.LatchToThis(T);
			State = TerrainGenerationState.Generating;
		}

		/// <summary>
		/// H is a square grid of normalised heights in Unity's [z, x] order; it is cached first so
		/// GetHeightmap can hand it to the texturing step.
		/// </summary>
		public void ApplyHeightmap(float[,] H)
		{
			_heightMapForTexturing = H;
			MoveIntoPosition();
			if (myTerrainData == null)
			{
				myTerrainData = MakeTerrainData();
			}
			// A mismatched first dimension resizes the heightmap to fit H rather than rejecting
			// it; for example, a 257-row array on a 513 terrain sets the resolution to 257 before
			// writing.
			if (H.GetLength(0) == this.myTerrainData.heightmapResolution)
			{
				this.myTerrainData.SetHeights(0, 0, H);
			}
			else
			{
				AdvLogger.LogWarning("Incorrect height map resolution- issue should have been caught by ConfirmTerrainDimensions" );
				this.myTerrainData.heightmapResolution = H.GetLength(0);
				this.myTerrainData.SetHeights(0, 0, H);
			}
			if (this.myTerrainData.size != ExpectedTerrainSize())
			{
				this.myTerrainData.size = ExpectedTerrainSize();
				AdvLogger.LogWarning("Incorrect height map size- issue should have been caught by ConfirmTerrainDimensions");
			}

			// The Unity terrain object is created only once per pooled parent; later assignments
			// reuse it and only overwrite its heights.
			if (this.myTerrain == null)
			{
				GameObject go = UnityEngine.Terrain.CreateTerrainGameObject(this.myTerrainData);
				this.myTerrain = go.GetComponent<UnityEngine.Terrain>();
				this.myTerrain.materialType = UnityEngine.Terrain.MaterialType.Custom;
				this.myTerrain.materialTemplate = R_Terrain.TerrainMaterial.Get();
				go.GetComponent<TerrainCollider>().material = R_Gameplay.TerrainFriction.Get();
				this.myTerrain.basemapDistance = 10000f;
				this.myTerrain.heightmapPixelError = 2f;
				go.tag = "Terrain";
				go.SetLayer(Layers.Water);
			}

			if (this.MapInfoLatch.IsLatched)
			{
				MapTerrainInfo T = MapInfoLatch.Them;

				this.myTerrain.name = string.Format("{0}  {1}", T.BoardAndTerrainCoordinates.ToWorldTerrainCoord().EastWest, T.BoardAndTerrainCoordinates.ToWorldTerrainCoord().NorthSouth);
			}

			this.myTerrain.transform.parent = this.transform;
			// Offsetting the child by half of TerrainSize in x and z puts the parent at the tile
			// centre, which InRange and IsObjectOverTerrain treat as the middle of the tile; the y
			// offset puts normalised height 0 at SeaBed.
			this.myTerrain.transform.localPosition = new Vector3(-WorldSpecification.i.BoardLayout.TerrainSize / 2, WorldSpecification.i.BoardLayout.SeaBed, -WorldSpecification.i.BoardLayout.TerrainSize / 2);
			this.State = TerrainGenerationState.HeightmapSet;
		}

		public static TerrainData MakeTerrainData()
		{
			// Alphamap resolution is half the heightmap's cell count; for example, a
			// HeightMapResolution of 513 gives (513 - 1) / 2 = 256 splat cells per side.
			TerrainData terrainData = new TerrainData
			{
				heightmapResolution = WorldSpecification.i.BoardLayout.HeightMapResolution,
				alphamapResolution = (WorldSpecification.i.BoardLayout.HeightMapResolution - 1)/2,
				name = "runTimeTerrainData",
				size = ExpectedTerrainSize()
			};
			return terrainData;
		}

		private static Vector3 ExpectedTerrainSize()
		{
			// Width and length use TerrainSizeToGiveOverlap, while placement and bounds use
			// TerrainSize, so when the two differ the mesh extent differs from the square used
			// elsewhere.
			return new Vector3(WorldSpecification.i.BoardLayout.TerrainSizeToGiveOverlap, WorldSpecification.i.BoardLayout.TerrainHeight, WorldSpecification.i.BoardLayout.TerrainSizeToGiveOverlap);
		}
		public void MoveIntoPosition()
		{
			// Without a latched map tile there is no coordinate to move to, so the parent stays
			// where it is.
			if (this.MapInfoLatch.IsLatched)
			{
				this.GlobalPosition.PositionUsingUniversalPosition(StaticCoordTransforms.WorldTerrainCoordToUniversalPositionOfTerrainParent(MapInfoLatch.Them.BoardAndTerrainCoordinates.ToWorldTerrainCoord()), Quaternion.identity);
			}
		}
		

		public bool IsObjectOverTerrain(Vector3 gp)
		{
			Vector3 myPos = this.SafePosition;
			// Inclusive square of side TerrainSize around the tile centre, in x and z only; a
			// point exactly on a shared edge counts as over both neighbouring tiles.
			bool result = gp.x >= myPos.x - WorldSpecification.i.BoardLayout.TerrainSize / 2 && gp.x <= myPos.x + WorldSpecification.i.BoardLayout.TerrainSize / 2 && gp.z >= myPos.z - WorldSpecification.i.BoardLayout.TerrainSize / 2 && gp.z <= myPos.z + WorldSpecification.i.BoardLayout.TerrainSize / 2;
			return result;
		}

		/// <summary>
		/// Brings an already built terrain into line with the current board layout by repositioning
		/// it and correcting heightmap resolution, alphamap resolution and size where they differ;
		/// does nothing before ApplyHeightmap has created myTerrain.
		/// </summary>
		public void ConfirmTerrainDimensions()
		{
			if (myTerrain == null)
			{
				return;
			}
			TerrainData terrainData = myTerrain.terrainData;
			MoveIntoPosition();
			this.myTerrain.transform.localPosition = new Vector3(-WorldSpecification.i.BoardLayout.TerrainSize / 2, WorldSpecification.i.BoardLayout.SeaBed, -WorldSpecification.i.BoardLayout.TerrainSize / 2);
			if (terrainData.heightmapResolution != WorldSpecification.i.BoardLayout.HeightMapResolution)
			{
				terrainData.heightmapResolution = WorldSpecification.i.BoardLayout.HeightMapResolution;
				terrainData.alphamapResolution = (WorldSpecification.i.BoardLayout.HeightMapResolution - 1)/2;
			}
			Vector3 expectedTerrainSize = ExpectedTerrainSize();
			if (terrainData.size != expectedTerrainSize)
			{
				terrainData.size = expectedTerrainSize;
			}
		}

		public void SetTextured()
		{
			// Basically the only thing we need to do now
			if (this.gameObject != null)
			{
				this.gameObject.SetActive(true);
				// This is the only place a tile becomes Finished, which makes it eligible for
				// camera-distance toggling and for recycling by TerrainPool.GetAvailable.
				State = TerrainGenerationState.Finished;
			}
		}

		public float[,] GetHeightmap()
		{
			// Hands the cached array over once; a second call falls back to reading the full
			// heightmap back from the terrain data.
			if (this._heightMapForTexturing != null)
			{
				float[,] result = this._heightMapForTexturing;
				this._heightMapForTexturing = null;
				return result;
			}
			else
			{
				AdvLogger.LogWarning("I would have expected the heightmap to not be null");
				return myTerrain.terrainData.GetHeights(0, 0, myTerrain.terrainData.heightmapResolution, myTerrain.terrainData.heightmapResolution);
			}
		}

		/// <summary>
		/// With clearAssignment false the tile keeps its latched map info, so
		/// TerrainPool.AssignExistingToMapBoardSections can reattach it; either way it becomes Idle
		/// and is the first pick of GetAvailable.
		/// </summary>
		public void DisableAndWaitForNewAssignment(bool clearAssignment)
		{
			if (clearAssignment)
			{
				this.MapInfoLatch.Unlatch();
			}
			gameObject.SetActive(false);
			State = TerrainGenerationState.Idle;
		}

// ReSharper disable once InconsistentNaming
		public TerrainPoint GlobalPosToTerrain(Vector3 globalPosition, bool splat = false)
		{
			// Offsets are measured from the terrain's corner, not the parent's centre, and world x
			// maps to TerrainY while world z maps to TerrainX; for example, with TerrainSize 1000
			// and HeightMapResolution 513, an offset of x 250 and z 500 gives 128.25 and 256.5,
			// which round to TerrainY 128 and TerrainX 256.
			Vector3 gridPosition = globalPosition - myTerrain.transform.position;
			gridPosition.x /= WorldSpecification.i.BoardLayout.TerrainSize;
			gridPosition.z /= WorldSpecification.i.BoardLayout.TerrainSize;
			// With splat set, the same fraction is scaled to alphamap cells instead, for
			// PaveTerrain.
			if (splat)
			{
				gridPosition.x *= myTerrain.terrainData.alphamapResolution;
				gridPosition.z *= myTerrain.terrainData.alphamapResolution;
			}
			else
			{
				gridPosition.x *= WorldSpecification.i.BoardLayout.HeightMapResolution;
				gridPosition.z *= WorldSpecification.i.BoardLayout.HeightMapResolution;
			}

			int terrainX = Mathf.RoundToInt(gridPosition.z);
			int terrainY = Mathf.RoundToInt(gridPosition.x);
			float heightValueFromTerrain = GetHeightValueFromTerrain(terrainX, terrainY);
			// Altitude is the relative height times TerrainHeight plus SeaBed; the indices are not
			// clamped, so the point can lie outside the grid.
			return new TerrainPoint(terrainX, terrainY, heightValueFromTerrain, heightValueFromTerrain * WorldSpecification.i.BoardLayout.TerrainHeight + WorldSpecification.i.BoardLayout.SeaBed);
		}

// ReSharper disable once InconsistentNaming
		public float GetHeightValueFromTerrain(int x, int y)
		{
			if (this.MapInfoLatch.IsLatched)
			{
				// Heights come from StaticTerrainAltitude for the latched tile's coordinates; an
				// unlatched tile reports 0.
				float relativeHeight= StaticTerrainAltitude.TerrainRelativeHeightForBoardAndTerrainPoint(this.MapInfoLatch.Them.BoardAndTerrainCoordinates, new TerrainPointNoAltitude(x, y));

				return relativeHeight;
			}
			return 0;
		}

// ReSharper disable once InconsistentNaming
		public Vector3 TerrainToGlobalPos(TerrainPoint P)
		{
			Vector3 globalPosition;
			// Reverses the non-splat mapping in GlobalPosToTerrain: TerrainY drives x and TerrainX
			// drives z, measured from the terrain's corner.
			globalPosition.x = P.TerrainY/(float) WorldSpecification.i.BoardLayout.HeightMapResolution*WorldSpecification.i.BoardLayout.TerrainSize + myTerrain.transform.position.x;
			globalPosition.z = P.TerrainX/(float) WorldSpecification.i.BoardLayout.HeightMapResolution*WorldSpecification.i.BoardLayout.TerrainSize + myTerrain.transform.position.z;
			// Points outside the grid take the physics water level as their height instead of a
			// terrain lookup.
			if (P.InBounds)
			{
				globalPosition.y = GetHeightValueFromTerrain(P.TerrainX, P.TerrainY)*WorldSpecification.i.BoardLayout.TerrainHeight + WorldSpecification.i.BoardLayout.SeaBed;
			}
			else
			{
				globalPosition.y = WorldSpecification.i.Physics.WaterLevel;
			}
			return globalPosition;
		}

// ReSharper disable once InconsistentNaming
		private bool GetGradient(int x, int z)
		{
			// These are the four corners of the cell that ends at (x, z); the result is true
			// unless all four share one height, so CheckBuildability accepts only perfectly flat
			// cells.
			float[] cornerHeights = new[]
			{
				GetHeightValueFromTerrain(x, z),
				GetHeightValueFromTerrain(x - 1, z - 1),
				GetHeightValueFromTerrain(x - 1, z),
				GetHeightValueFromTerrain(x, z - 1)
			};
			return !Core.Help.Maths.AllEqual(cornerHeights);
		}

		public float[,,] RetrieveSplat()
		{
			int alphamapResolution = myTerrain.terrainData.alphamapResolution;
			return myTerrain.terrainData.GetAlphamaps(0, 0, alphamapResolution, alphamapResolution);
		}

		public void PaveTerrain(Vector3 position, int sx, int sz, Structure building)
		{
			// Must run first so buildingSplatIndex and numberTextures are set before any cell is
			// painted.
			GetBuildingSplat();
			float[,,] splatMap = RetrieveSplat();
			TerrainPoint terrainPoint = GlobalPosToTerrain(position, true);
			Vector3 heightmapScale = this.myTerrain.terrainData.heightmapScale; 
				
			// Half the footprint in cells, rounded up; (sx - 1) / 2 is integer division, so an sx
			// of 9 gives 4, and with a heightmapScale.x of 2 that is 2 cells each side of the
			// centre.
			int halfCellsX = Mathf.CeilToInt((sx - 1) / 2 / heightmapScale.x);
			int halfCellsZ = Mathf.CeilToInt((sz - 1) / 2 / heightmapScale.z);
			int alphamapResolution = myTerrain.terrainData.alphamapResolution;
			// sx pairs with TerrainY and sz with TerrainX, following the axis swap in
			// GlobalPosToTerrain, and the range is clamped to 0 through alphamapResolution - 1.
			int firstTerrainX = (int)Mathf.Max(0f, (float)terrainPoint.TerrainX - (float)halfCellsZ);
			int firstTerrainY = (int)Mathf.Max(0f, (float)terrainPoint.TerrainY - (float)halfCellsX);
			float lastTerrainX = Mathf.Min((float)terrainPoint.TerrainX + (float)halfCellsZ, (float)(alphamapResolution - 1));
			float lastTerrainY = Mathf.Min((float)terrainPoint.TerrainY + (float)halfCellsX, (float)(alphamapResolution - 1));
			for (int i = firstTerrainX; i <= lastTerrainX; i++)
			{
				for (int j = firstTerrainY; j <= lastTerrainY; j++)
				{
					SplatToIndex(splatMap, i, j, buildingSplatIndex);
				}
			}
			FlushSplat(splatMap);
		}

		public void SplatToIndex(float[,,] splatMapTemp, int X, int Z, int index)
		{
			// Clears every known layer before setting one to 1, so the cell's weights sum to 1 and
			// show only that texture.
			for (int i = 0; i < numberTextures; i++)
			{
				splatMapTemp[X, Z, i] = 0f;
			}
			splatMapTemp[X, Z, index] = 1f;
		}

		public void FlushSplat(float[,,] splatMapTmp)
		{
			myTerrain.terrainData.SetAlphamaps(0, 0, splatMapTmp);
		}
		public void GetBuildingSplat()
		{
			// The search runs only while the index is 0; once a non-zero index is found or added,
			// later calls keep it.
			if (buildingSplatIndex == 0)
			{
				buildingSplatIndex = 0;
				SplatPrototype[] splatPrototypes = myTerrain.terrainData.splatPrototypes;
				for (int i = 0; i < splatPrototypes.Length; i++)
				{
					// If several layers match, the last one wins.
					if (splatPrototypes[i].texture.name == "RockyPath")
					{
						buildingSplatIndex = i;
					}
				}
				// No match leaves the index at 0, so the building texture is appended and its new
				// last index is used.
				if (buildingSplatIndex == 0)
				{
					splatPrototypes = AddSplatPrototype(splatPrototypes, WorldTextureManager.GetBuildingTexture());
					buildingSplatIndex = splatPrototypes.Length - 1;
					myTerrain.terrainData.splatPrototypes = splatPrototypes;
				}
				// Recorded so SplatToIndex clears exactly the prototype layers present.
				numberTextures = splatPrototypes.Length;
			}
		}

		/// <summary>
		/// Builds a new array one longer, copying only texture and tileSize from the old
		/// prototypes.
		/// </summary>
		private SplatPrototype[] AddSplatPrototype(SplatPrototype[] splatPrototypes, Texture2D newTex)
		{
			int oldCount = splatPrototypes.Length;
			SplatPrototype[] extended = new SplatPrototype[oldCount + 1];
			// Loops to oldCount inclusive, so the extra slot takes the new texture at a fixed 15 by 15
			// tile size.
			for (int i = 0; i <= oldCount; i++)
			{
				extended[i] = new SplatPrototype();
				if (i == oldCount)
				{
					extended[i].texture = newTex;
					extended[i].tileSize = new Vector2(15f, 15f);
				}
				else
				{
					extended[i].texture = splatPrototypes[i].texture;
					extended[i].tileSize = splatPrototypes[i].tileSize;
				}
			}
			return extended;
		}

		public bool CheckBuildability(Vector3 globalPosition)
		{
			TerrainPoint terrainPoint = GlobalPosToTerrain(globalPosition);
			// Clamped indices keep an off-grid position on the nearest edge cell.
			return !GetGradient(terrainPoint.TerrainXClamped, terrainPoint.TerrainYClamped);
		}

		public Vector3 ReturnBuildLocation(Vector3 globalPosition)
		{
			if (CheckBuildability(globalPosition))
			{
				// Snaps to the nearest heightmap point and lifts it half a unit; a non-buildable
				// position is signalled by Vector3.zero instead.
				TerrainPoint p = GlobalPosToTerrain(globalPosition);
				Vector3 result = TerrainToGlobalPos(p);
				result.y += 0.5f;
				return result;
			}
			return Vector3.zero;
		}
		
		public void LowerTerrain(Vector3 globalPosition)
		{
			TerrainPoint terrainPoint = GlobalPosToTerrain(globalPosition);
			float[,] newHeight = new float[1, 1];
			// The edit covers the 2 by 2 block at and below the point; on row or column 0 the
			// offset becomes 0, so all four reads and writes hit the single point and no index
			// goes negative.
			int neighbourOffset = -1;
			if (terrainPoint.TerrainX == 0f || terrainPoint.TerrainY == 0f)
			{
				neighbourOffset = 0;
			}
			// Each height is lowered by 1 / TerrainHeight, which is one world unit in normalised
			// terms.
			float heightHere = GetHeightValueFromTerrain(terrainPoint.TerrainX, terrainPoint.TerrainY) - 1f / WorldSpecification.i.BoardLayout.TerrainHeight;
			float heightNextX = GetHeightValueFromTerrain(terrainPoint.TerrainX + neighbourOffset, terrainPoint.TerrainY) - 1f / WorldSpecification.i.BoardLayout.TerrainHeight;
			float heightNextY = GetHeightValueFromTerrain(terrainPoint.TerrainX, terrainPoint.TerrainY + neighbourOffset) - 1f / WorldSpecification.i.BoardLayout.TerrainHeight;
			float heightDiagonal = GetHeightValueFromTerrain(terrainPoint.TerrainX + neighbourOffset, terrainPoint.TerrainY + neighbourOffset) - 1f / WorldSpecification.i.BoardLayout.TerrainHeight;
			// Taking the highest lowered value means no corner drops more than one unit, and all
			// four then share it; for example, with TerrainHeight 300 and corners at 150, 152, 151
			// and 150 units, the lowered values are 149, 151, 150 and 149, so the block becomes
			// 151 and the two corners at 150 rise by one.
			newHeight[0, 0] = Mathf.Max(Mathf.Max(heightHere, heightNextX), Mathf.Max(heightDiagonal, heightNextY));
			// Rounding snaps the result to whole world units.
			newHeight[0, 0] = Mathf.Round(newHeight[0, 0] * WorldSpecification.i.BoardLayout.TerrainHeight) / WorldSpecification.i.BoardLayout.TerrainHeight;
			// SetHeights takes the x index first, which here is TerrainY.
			myTerrain.terrainData.SetHeights(terrainPoint.TerrainY, terrainPoint.TerrainX, newHeight);
			myTerrain.terrainData.SetHeights(terrainPoint.TerrainY + neighbourOffset, terrainPoint.TerrainX, newHeight);
			myTerrain.terrainData.SetHeights(terrainPoint.TerrainY, terrainPoint.TerrainX + neighbourOffset, newHeight);
			myTerrain.terrainData.SetHeights(terrainPoint.TerrainY + neighbourOffset, terrainPoint.TerrainX + neighbourOffset, newHeight);
			myTerrain.Flush();

		}

		public void RaiseTerrain(Vector3 globalPosition)
		{
			TerrainPoint terrainPoint = GlobalPosToTerrain(globalPosition);
			float[,] newHeight = new float[1, 1];
			int neighbourOffset = -1;
			if (terrainPoint.TerrainX == 0f || terrainPoint.TerrainY == 0f)
			{
				neighbourOffset = 0;
			}
			float heightHere = GetHeightValueFromTerrain(terrainPoint.TerrainX, terrainPoint.TerrainY) + 1f / WorldSpecification.i.BoardLayout.TerrainHeight;
			float heightNextX = GetHeightValueFromTerrain(terrainPoint.TerrainX + neighbourOffset, terrainPoint.TerrainY) + 1f / WorldSpecification.i.BoardLayout.TerrainHeight;
			float heightNextY = GetHeightValueFromTerrain(terrainPoint.TerrainX, terrainPoint.TerrainY + neighbourOffset) + 1f / WorldSpecification.i.BoardLayout.TerrainHeight;
			float heightDiagonal = GetHeightValueFromTerrain(terrainPoint.TerrainX + neighbourOffset, terrainPoint.TerrainY + neighbourOffset) + 1f / WorldSpecification.i.BoardLayout.TerrainHeight;
			// Takes the lowest of the four raised values so no corner rises more than one unit;
			// at a zero edge the neighbour offset becomes 0, as in LowerTerrain.
			newHeight[0, 0] = Mathf.Min(Mathf.Min(heightHere, heightNextX), Mathf.Min(heightDiagonal, heightNextY));
			// As in LowerTerrain, the result is snapped to whole world units before the same value
			// is written to all four points.
			newHeight[0, 0] = Mathf.Round(newHeight[0, 0] * WorldSpecification.i.BoardLayout.TerrainHeight) / WorldSpecification.i.BoardLayout.TerrainHeight;
			myTerrain.terrainData.SetHeights(terrainPoint.TerrainY, terrainPoint.TerrainX, newHeight);
			myTerrain.terrainData.SetHeights(terrainPoint.TerrainY + neighbourOffset, terrainPoint.TerrainX, newHeight);
			myTerrain.terrainData.SetHeights(terrainPoint.TerrainY, terrainPoint.TerrainX + neighbourOffset, newHeight);
			myTerrain.terrainData.SetHeights(terrainPoint.TerrainY + neighbourOffset, terrainPoint.TerrainX + neighbourOffset, newHeight);
			myTerrain.Flush();
		}

		public enum TerrainGenerationState
		{
			Idle,
			Generating,
			HeightmapSet,
			Finished
		}
	}
}
