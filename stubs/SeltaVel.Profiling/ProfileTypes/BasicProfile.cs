// Replacement for the framework's BasicProfile, written from its callers.
using System.Diagnostics;
using System.Threading;

namespace SeltaVel.Profiling.ProfileTypes
{
	/// <summary>
	/// A timer registered in a collection: counts the runs it is told of and adds up their time.
	/// </summary>
	public class BasicProfile : IProfile
	{
		private static readonly Stopwatch _clock = Stopwatch.StartNew();

		private readonly object _lock = new object();
		private float _lastStart = -1f;
		private int _count;
		private double _totalSeconds;

		public BasicProfile(IProfileCollection collection, string name)
			: this(collection, null, name)
		{
		}

		protected BasicProfile(IProfileCollection collection, Grouping grouping, string name)
		{
			Name = name;
			Grouping = grouping;
			if (collection != null)
			{
				collection.Add(grouping == null ? null : grouping.Name, this);
			}
		}

		public string Name { get; private set; }

		public Grouping Grouping { get; private set; }

		public int Count
		{
			get { return _count; }
		}

		public double TotalSeconds
		{
			get { lock (_lock) { return _totalSeconds; } }
		}

		public float Start()
		{
			float now = (float)_clock.Elapsed.TotalSeconds;
			_lastStart = now;
			return now;
		}

		public void Finish(float start = -1f)
		{
			float from = start >= 0f ? start : _lastStart;
			if (from < 0f)
			{
				return;
			}
			float elapsed = (float)_clock.Elapsed.TotalSeconds - from;
			lock (_lock)
			{
				_totalSeconds += elapsed;
			}
			Interlocked.Increment(ref _count);
		}
	}
}
