// Replacement for the framework's SymbolDrawer (draws markers, lines and circles on the map). Drawing is a stand-in: nothing is shown; the symbols asked for are kept until cleared.
using System;
using System.Collections.Generic;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
	public class SymbolDrawer
	{
		readonly Func<Vector3d, Vector3> _universalToFrame;
		readonly Func<Vector3, Vector3> _gameToMap;
		readonly Func<float> _mapScale;

		/// <summary>Positions given in the universe go through the frame to the game, and game positions are put on the map.</summary>
		public SymbolDrawer(Func<Vector3d, Vector3> universalToFrame, Func<Vector3, Vector3> gameToMap, Func<float> mapScale)
		{
			_universalToFrame = universalToFrame;
			_gameToMap = gameToMap;
			_mapScale = mapScale;
		}

		public List<SymbolRequest> Symbols { get; } = new List<SymbolRequest>();

		/// <summary>How many times the symbols have been shown.</summary>
		public int Renders { get; private set; }

		public bool InUse { get; private set; }

		Vector3 Map(Vector3 gamePosition) => _gameToMap(gamePosition);

		Vector3 Map(Vector3d universalPosition) => _gameToMap(_universalToFrame(universalPosition));

		SymbolRequest Add(string kind, Vector3 mapPosition, Color color)
		{
			InUse = true;
			SymbolRequest request = new SymbolRequest { Kind = kind, Position = mapPosition, Color = color };
			Symbols.Add(request);
			return request;
		}

		public SymbolRequest AddLine(Vector3 from, Vector3 to, Color color, float width = 1f) => Add("Line", Map(from), color);
		public SymbolRequest AddLine(Vector3d from, Vector3d to, Color color, float width = 1f) => Add("Line", Map(from), color);

		public SymbolRequest AddArrow(Vector3 from, Vector3 to, Color color, float width = 1f) => Add("Arrow", Map(from), color);
		public SymbolRequest AddArrow(Vector3d from, Vector3d to, Color color, float width = 1f) => Add("Arrow", Map(from), color);

		public SymbolRequest AddCircle(Vector3 centre, Quaternion rotation, float radius, int segments, Color color, float width) => Add("Circle", Map(centre), color);
		public SymbolRequest AddCircle(Vector3d centre, Quaternion rotation, float radius, int segments, Color color, float width) => Add("Circle", Map(centre), color);

		public SymbolRequest AddCross(Vector3 centre, float size, Color color, float width) => Add("Cross", Map(centre), color);
		public SymbolRequest AddCross(Vector3d centre, float size, Color color, float width) => Add("Cross", Map(centre), color);

		public SymbolRequest AddVerticalStand(Vector3 position, Color color, float width = 1f) => Add("VerticalStand", Map(position), color);
		public SymbolRequest AddVerticalStand(Vector3d position, Color color, float width = 1f) => Add("VerticalStand", Map(position), color);

		public SymbolRequest AddTargettingCircle(Vector3 position, Color color) => Add("TargettingCircle", Map(position), color);

		public SymbolRequest AddMissile(Vector3 position, Quaternion rotation, Color color) => Add("Missile", Map(position), color);

		public SymbolRequest AddHealthBar(Vector3 position, float width, float fraction, Color backColor, Color barColor) => Add("HealthBar", Map(position), barColor);

		public SymbolRequest AddFleetMarker(Vector3 position, Quaternion rotation, Color color, float size, SymbolDrawerExtraMarkings extra, float lineSize) => Add("Fleet", Map(position), color);
		public SymbolRequest AddFleetMarker(Vector3d position, Quaternion rotation, Color color, float size, SymbolDrawerExtraMarkings extra, float lineSize) => Add("Fleet", Map(position), color);

		public SymbolRequest AddForceMarker(Vector3 position, Quaternion rotation, ForceMarkerType marker, Color color, Vector3 size, SymbolDrawerExtraMarkings extra, float lineSize) => Add("Force " + marker, Map(position), color);
		public SymbolRequest AddForceMarker(Vector3d position, Quaternion rotation, ForceMarkerType marker, Color color, Vector3 size, SymbolDrawerExtraMarkings extra, float lineSize) => Add("Force " + marker, Map(position), color);

		public void ClearLines()
		{
			Symbols.Clear();
		}

		public void Render()
		{
			Renders++;
		}

		/// <summary>The GUI pass: the symbols' mouse-over calls would be made here; with no mouse over any symbol nothing is called.</summary>
		public void GUIEntry()
		{
		}

		/// <summary>Forgets the symbols while the drawer is not in use.</summary>
		public void NotInUse()
		{
			Symbols.Clear();
			InUse = false;
		}
	}
}
