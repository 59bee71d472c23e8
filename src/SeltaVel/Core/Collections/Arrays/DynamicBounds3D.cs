using System.Collections.Generic;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Collections.Arrays
{
	/// <summary>
	/// The box around a changing set of whole-number positions. Positions can be added and taken
	/// away in any order; the box always fits the positions still present.
	/// </summary>
	public class DynamicBounds3D
	{
		private readonly SortedDictionary<int, int>[] _counts = { new SortedDictionary<int, int>(), new SortedDictionary<int, int>(), new SortedDictionary<int, int>() };

		public Vector3i Min { get; private set; }

		public Vector3i Max { get; private set; }

		/// <summary>
		/// How many positions the box spans along each axis; zero when it holds nothing.
		/// </summary>
		public Vector3i Size => _counts[0].Count == 0 ? Vector3i.zero : new Vector3i(Max.x - Min.x + 1, Max.y - Min.y + 1, Max.z - Min.z + 1);

		public void Add(Vector3i position)
		{
			for (int axis = 0; axis < 3; axis++)
			{
				int count;
				_counts[axis].TryGetValue(position[axis], out count);
				_counts[axis][position[axis]] = count + 1;
			}
			Recalculate();
		}

		public void Remove(Vector3i position)
		{
			for (int axis = 0; axis < 3; axis++)
			{
				int count;
				if (_counts[axis].TryGetValue(position[axis], out count))
				{
					if (count <= 1)
					{
						_counts[axis].Remove(position[axis]);
					}
					else
					{
						_counts[axis][position[axis]] = count - 1;
					}
				}
			}
			Recalculate();
		}

		public void Clear()
		{
			for (int axis = 0; axis < 3; axis++)
			{
				_counts[axis].Clear();
			}
			Recalculate();
		}

		private void Recalculate()
		{
			if (_counts[0].Count == 0)
			{
				Min = Vector3i.zero;
				Max = Vector3i.zero;
				return;
			}
			Min = new Vector3i(First(_counts[0]), First(_counts[1]), First(_counts[2]));
			Max = new Vector3i(Last(_counts[0]), Last(_counts[1]), Last(_counts[2]));
		}

		private static int First(SortedDictionary<int, int> counts)
		{
			foreach (int key in counts.Keys)
			{
				return key;
			}
			return 0;
		}

		private static int Last(SortedDictionary<int, int> counts)
		{
			int last = 0;
			foreach (int key in counts.Keys)
			{
				last = key;
			}
			return last;
		}
	}
}
