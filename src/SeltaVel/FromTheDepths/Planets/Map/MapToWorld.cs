/*
 * Converts positions between universal coordinates (doubles), the game frame of
 * PlanetList.MainFrame, world-relative fractions, and the scaled map model centred on
 * MapConstants.mapCentre. It also converts to screen/GUI pixels and heightmap array indices.
 * Relative coordinates are the hub: MakeRelative and MakeUnRelative connect them to the world, and
 * the _MapConsts pair connects them to the map. Horizontally, relative values around -0.5..0.5
 * cover the used map extent.
 */
using SeltaVel.Core;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Planets.World;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map
{
	public static class MapToWorld
	{
		public static Vector3 GameonMapToGame(Vector3 globalOnMap)
		{
			// Chain: map global, then map local, then relative, then universal, then game frame.
			Vector3 localOnMap = globalOnMap - MapConstants.mapCentre;
			Vector3 relative = MapToWorld.MakeRelative_MapConsts(localOnMap);
			Vector3d universalPosition = MapToWorld.MakeUnRelative(relative);
			return PlanetList.MainFrame.UniversalPositionToFramePosition(universalPosition);
		}

		public static float ScaleGameToGameOnMap()
		{
			return MapToWorld.WorldScaleToGlobalScale(1f);
		}

		public static Vector3 GameToGameOnMap(Vector3 gameWorldPosition)
		{
			Vector3d universalPosition = PlanetList.MainFrame.FramePositionToUniversalPosition(gameWorldPosition);
			return MapToWorld.UniversalToGameOnMap(universalPosition);
		}

		public static Vector3 UniversalToGameOnMap(Vector3d universalPosition)
		{
			Vector3 relative = MapToWorld.MakeRelative(universalPosition);
			Vector3 localOnMap = MapToWorld.MakeUnRelative_MapConsts(relative);
			return MapConstants.mapCentre + localOnMap;
		}

		/// <summary>
		/// Each axis is divided by the board size. For example, an east-west size of 10000 and
		/// universal x 2500 give 0.25. Vertically, twice WorldHeightAndDepth is the full span.
		/// </summary>
		public static Vector3 MakeRelative(Vector3d universalPosition)
		{
			float x = (float)universalPosition.x / WorldSpecification.i.BoardLayout.EastWestSize;
			float y = (float)universalPosition.y / (WorldSpecification.i.BoardLayout.WorldHeightAndDepth * 2);
			float z = (float)universalPosition.z / WorldSpecification.i.BoardLayout.NorthSouthSize;
			return new Vector3(x, y, z);
		}

		private static Vector3d MakeUnRelative(Vector3 gp)
		{
			double x = (double)(gp.x * WorldSpecification.i.BoardLayout.EastWestSize);
			double y = (double)(gp.y * (WorldSpecification.i.BoardLayout.WorldHeightAndDepth * 2));
			double z = (double)(gp.z * WorldSpecification.i.BoardLayout.NorthSouthSize);
			return new Vector3d(x, y, z);
		}

		private static Vector3 MakeUnRelative_MapConsts(Vector3 mapRelative)
		{
			float x = mapRelative.x * MapConstants.MapDimensionUsedEastWest;
			// The +0.5 shifts relative y from -0.5..0.5 to 0..mapHeight (0..20) above the centre.
			float y = (mapRelative.y + 0.5f) * MapConstants.mapHeight;
			float z = mapRelative.z * MapConstants.MapDimensionUsedNorthSouth;
			return new Vector3(x, y, z);
		}

		private static Vector3 MakeRelative_MapConsts(Vector3 localOnMap)
		{
			float x = localOnMap.x / MapConstants.MapDimensionUsedEastWest;
			// This inverts MakeUnRelative_MapConsts, including the 0.5 vertical offset.
			float y = localOnMap.y / MapConstants.mapHeight - 0.5f;
			float z = localOnMap.z / MapConstants.MapDimensionUsedNorthSouth;
			return new Vector3(x, y, z);
		}

		public static Vector3 GameWorldToLocalOnMap(Vector3 gameWorldPosition)
		{
			Vector3d universalPosition = PlanetList.MainFrame.FramePositionToUniversalPosition(gameWorldPosition);
			return MapToWorld.UniversalPositionToLocalOnMap(universalPosition);
		}

		public static Vector3 UniversalPositionToLocalOnMap(Vector3d universalPosition)
		{
			Vector3 mapRelative = MapToWorld.MakeRelative(universalPosition);
			return MapToWorld.MakeUnRelative_MapConsts(mapRelative);
		}

		public static float WorldScaleToGlobalScale(float f)
		{
			// Only the north-south ratio is used, so both axes share one scale.
			return MapConstants.MapDimensionUsedNorthSouth / WorldSpecification.i.BoardLayout.NorthSouthSize * f;
		}

		public static Vector3 RelativeMapToGlobalOnMap(Vector3 relativeCoords)
		{
			return MapConstants.mapCentre + MapToWorld.MakeUnRelative_MapConsts(relativeCoords);
		}

		public static Vector2i UniversePositionToGui(Vector3d universal, out bool onGui)
		{
			Camera foregroundCamera = CameraManager.GetSingleton().foregroundCamera;
			Vector3 position = MapToWorld.UniversalToGameOnMap(universal);
			Vector2 screenPoint = foregroundCamera.WorldToScreenPoint(position);
			int guiX = (int)screenPoint.x;
			// WorldToScreenPoint measures y from the bottom, while GUI coordinates measure it from
			// the top, so y is flipped.
			int guiY = (int)((float)Screen.height - screenPoint.y);
			onGui = (guiX >= 0 && guiY >= 0 && guiX < Screen.width && guiY < Screen.height);
			return new Vector2i(guiX, guiY);
		}

		public static Vector2i GamePositionToGui(Vector3 gp, out bool isOnScreen)
		{
			Camera foregroundCamera = CameraManager.GetSingleton().foregroundCamera;
			Vector3 position = MapToWorld.GameToGameOnMap(gp);
			Vector2 screenPoint = foregroundCamera.WorldToScreenPoint(position);
			int guiX = (int)screenPoint.x;
			int guiY = (int)((float)Screen.height - screenPoint.y);
			Vector2i result = new Vector2i(guiX, guiY);
			isOnScreen = (guiX < Screen.width && guiX >= 0 && guiY < Screen.height && guiY >= 0);
			return result;
		}

		public static Vector2i MapGlobalToGUI(Vector3 globalMap)
		{
			Camera foregroundCamera = CameraManager.GetSingleton().foregroundCamera;
			float width = (float)foregroundCamera.pixelWidth;
			float height = (float)foregroundCamera.pixelHeight;
			Vector2 screenPoint = foregroundCamera.WorldToScreenPoint(globalMap);
			// Maps to a fixed 1280x800 GUI space, independent of the camera's pixel size, with y
			// flipped.
			int x = (int)(screenPoint.x / width * 1280f);
			int y = (int)((1f - screenPoint.y / height) * 800f);
			return new Vector2i(x, y);
		}

		public static bool IsGamePositionOnGui(Vector3 gp, float margin = 0f)
		{
			bool onScreen;
			Vector2i guiPosition = MapToWorld.GamePositionToGui(gp, out onScreen);
			// With no margin, the strict on-screen test is used. Otherwise, points up to margin
			// pixels outside the screen also count.
			if (margin == 0f)
			{
				return onScreen;
			}
			return guiPosition[0] > 0f - margin && guiPosition[1] > 0f - margin && guiPosition[0] < Screen.width + margin && guiPosition[1] < Screen.height + margin;
		}

		public static Vector3i UniversalPositionToMapArray(Vector3d universalPosition)
		{
			Vector3 relative = MapToWorld.MakeRelative(universalPosition);
			// Relative x and z scale by the used heightmap resolution, and y is just the rounded
			// universal y. The shift by (res-1)/2 moves relative 0 to the middle index. With 1021
			// used samples, relative 0.25 gives 255 + 510 = 765. Clamping keeps every index in
			// 0..res-1.
			Vector3i result = new Vector3i(Mathf.RoundToInt(relative.x * (float)MapConstants.HeightmapResolutionUsedEastWest), Mathf.RoundToInt((float)universalPosition.y), Mathf.RoundToInt(relative.z * (float)MapConstants.HeightmapResolutionUsedNorthSouth));
			result.x += (MapConstants.HeightmapResolutionUsedEastWest - 1) / 2;
			result.z += (MapConstants.HeightmapResolutionUsedNorthSouth - 1) / 2;
			result.x = Mathf.Clamp(result.x, 0, MapConstants.HeightmapResolutionUsedEastWest - 1);
			result.z = Mathf.Clamp(result.z, 0, MapConstants.HeightmapResolutionUsedNorthSouth - 1);
			return result;
		}

		public static Vector3d MapArrayToUniversalPositionn(int x, int y, int z)
		{
			// Index over resolution, minus 0.5, gives relative x and z. The y index is copied
			// unscaled into the universal y.
			Vector3 relative = new Vector3((float)x / (float)MapConstants.HeightmapResolutionUsedEastWest, 0f, (float)z / (float)MapConstants.HeightmapResolutionUsedNorthSouth);
			relative.x -= 0.5f;
			relative.z -= 0.5f;
			Vector3d result = MapToWorld.MakeUnRelative(relative);
			result.y = (double)y;
			return result;
		}

		public static Vector3 GlobalOnMapToRelativeOnMap(Vector3 gmp)
		{
			// Removes the map centre, then scales into relative coordinates.
			gmp -= MapConstants.mapCentre;
			return MapToWorld.MakeRelative_MapConsts(gmp);
		}
	}
}
