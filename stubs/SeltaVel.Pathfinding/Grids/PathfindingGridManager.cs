// Replacement for the framework's PathfindingGridManager, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;

namespace SeltaVel.Pathfinding.Grids
{
	/// <summary>
	/// The navigation grids, one per frame (null standing for the main frame), made as they are
	/// first asked for and all dropped by Reset.
	/// </summary>
	public class PathfindingGridManager
	{
		private static PathfindingGridManager _instance;

		private readonly Dictionary<object, PathfindingFrameData> _data = new Dictionary<object, PathfindingFrameData>();
		private readonly object _mainFrameKey = new object();

		public static PathfindingGridManager Instance
		{
			get
			{
				return _instance ?? (_instance = new PathfindingGridManager());
			}
		}

		/// <summary>What the grids ask for the height of the terrain.</summary>
		public IAltitudeFinder AltitudeFinder { get; set; }

		public PathfindingFrameData GetData(UniversalFrame frame)
		{
			object key = frame ?? _mainFrameKey;
			lock (_data)
			{
				PathfindingFrameData data;
				if (!_data.TryGetValue(key, out data))
				{
					data = new PathfindingFrameData();
					_data[key] = data;
				}
				return data;
			}
		}

		public void Reset()
		{
			lock (_data)
			{
				_data.Clear();
			}
		}
	}
}
