// Replacement for the framework's SkinCalc, written from its callers.
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Types;

namespace SeltaVel.Common.Drag
{
	/// <summary>
	/// Works out the skin of a construct: for each element, which of its six faces are open to
	/// the outside. Changed elements are queued and worked out one at a time.
	/// </summary>
	public abstract class SkinCalc<TConstruct, TBlock, TBlockPart> : AbstractMainConstructModule<TConstruct, TBlock, TBlockPart>, ISkinCalc, ISkinCallback
	{
		private static readonly Vector3i[] Directions = { Vector3i.right, Vector3i.left, Vector3i.up, Vector3i.down, Vector3i.forward, new Vector3i(0, 0, -1) };

		private readonly Dictionary<Vector3i, int> _exposedFaces = new Dictionary<Vector3i, int>();
		private readonly Queue<Vector3i> _changed = new Queue<Vector3i>();
		private readonly HashSet<Vector3i> _queued = new HashSet<Vector3i>();

		protected SkinCalc(TConstruct construct) : base(construct)
		{
			_lists = new[] { right_l, left_l, up_l, down_l, front_l, back_l };
		}

		private readonly List<Vector3i>[] _lists;

		/// <summary>
		/// The positions of the elements whose face on each side is open to the outside.
		/// </summary>
		public List<Vector3i> right_l { get; } = new List<Vector3i>();
		public List<Vector3i> left_l { get; } = new List<Vector3i>();
		public List<Vector3i> up_l { get; } = new List<Vector3i>();
		public List<Vector3i> down_l { get; } = new List<Vector3i>();
		public List<Vector3i> front_l { get; } = new List<Vector3i>();
		public List<Vector3i> back_l { get; } = new List<Vector3i>();

		protected abstract int minx_ { get; }
		protected abstract int maxx_ { get; }
		protected abstract int miny_ { get; }
		protected abstract int maxy_ { get; }
		protected abstract int minz_ { get; }
		protected abstract int maxz_ { get; }

		protected abstract IObjWithSkin GetObjHere(int x, int y, int z, bool onlyAlive);

		/// <summary>
		/// The mass of the construct the skin belongs to.
		/// </summary>
		public object Mass { get; set; }

		public bool CalculatedOnce { get; private set; }

		/// <summary>
		/// How many faces of the construct's elements are open to the outside.
		/// </summary>
		public int ExposedFaceCount { get; private set; }

		/// <summary>
		/// The faces open to the outside of the element at a position, one bit for each direction.
		/// </summary>
		public int GetExposedFaces(Vector3i position)
		{
			int faces;
			return _exposedFaces.TryGetValue(position, out faces) ? faces : 0;
		}

		/// <summary>
		/// Queues the element at a position and its neighbours to be worked out again.
		/// </summary>
		public void ElementChanged(Vector3i position)
		{
			Queue(position);
			foreach (Vector3i direction in Directions)
			{
				Queue(position + direction);
			}
		}

		private void Queue(Vector3i position)
		{
			if (_queued.Add(position))
			{
				_changed.Enqueue(position);
			}
		}

		/// <summary>
		/// Works out every element of the construct.
		/// </summary>
		protected void CalculateAllCalledOnce()
		{
			_exposedFaces.Clear();
			_changed.Clear();
			_queued.Clear();
			foreach (List<Vector3i> list in _lists)
			{
				lock (list)
				{
					list.Clear();
				}
			}
			ExposedFaceCount = 0;
			for (int x = minx_; x <= maxx_; x++)
			{
				for (int y = miny_; y <= maxy_; y++)
				{
					for (int z = minz_; z <= maxz_; z++)
					{
						Recalculate(new Vector3i(x, y, z), false);
					}
				}
			}
			CalculatedOnce = true;
		}

		/// <summary>
		/// Works out the next changed element, if any.
		/// </summary>
		protected void DoAnElementRecalculation(bool scrapping)
		{
			if (_changed.Count == 0)
			{
				return;
			}
			Vector3i position = _changed.Dequeue();
			_queued.Remove(position);
			Recalculate(position, scrapping);
		}

		private void Recalculate(Vector3i position, bool onlyAlive)
		{
			int before;
			if (_exposedFaces.TryGetValue(position, out before))
			{
				ExposedFaceCount -= CountBits(before);
				_exposedFaces.Remove(position);
				for (int i = 0; i < _lists.Length; i++)
				{
					if ((before & (1 << i)) != 0)
					{
						lock (_lists[i])
						{
							_lists[i].Remove(position);
						}
					}
				}
			}
			if (GetObjHere(position.x, position.y, position.z, !onlyAlive) == null)
			{
				return;
			}
			int faces = 0;
			for (int i = 0; i < Directions.Length; i++)
			{
				Vector3i neighbour = position + Directions[i];
				if (GetObjHere(neighbour.x, neighbour.y, neighbour.z, true) == null)
				{
					faces |= 1 << i;
				}
			}
			if (faces != 0)
			{
				_exposedFaces[position] = faces;
				ExposedFaceCount += CountBits(faces);
				for (int i = 0; i < _lists.Length; i++)
				{
					if ((faces & (1 << i)) != 0)
					{
						lock (_lists[i])
						{
							_lists[i].Add(position);
						}
					}
				}
			}
		}

		private static int CountBits(int value)
		{
			int count = 0;
			while (value != 0)
			{
				count += value & 1;
				value >>= 1;
			}
			return count;
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.FinalCleanUp)
			{
				_exposedFaces.Clear();
				_changed.Clear();
				_queued.Clear();
				foreach (List<Vector3i> list in _lists)
				{
					list.Clear();
				}
			}
		}
	}
}
