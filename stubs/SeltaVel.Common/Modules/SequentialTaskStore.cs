// Replacement for the framework's SequentialTaskStore, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// Named sequences of tasks: each sequence is one job of an update phase and, when that phase
	/// runs, performs its tasks one after another in the order they were given.
	/// </summary>
	public static class SequentialTaskStore
	{
		private class Sequence : IThreadTask
		{
			public readonly TaskPoolPhase Phase;
			public readonly bool MustFinishInPhase;
			public readonly List<KeyValuePair<int, IThreadTask>> Tasks = new List<KeyValuePair<int, IThreadTask>>();

			public Sequence(TaskPoolPhase phase, bool mustFinishInPhase)
			{
				Phase = phase;
				MustFinishInPhase = mustFinishInPhase;
			}

			public void Perform(ITimeStep dt)
			{
				KeyValuePair<int, IThreadTask>[] tasks;
				lock (Tasks)
				{
					tasks = Tasks.ToArray();
				}
				foreach (KeyValuePair<int, IThreadTask> task in tasks)
				{
					task.Value.Perform(dt);
				}
			}
		}

		private static readonly Dictionary<object, Sequence> _sequences = new Dictionary<object, Sequence>();

		public static void GenerateSequence(TaskPoolPhase phase, object key, bool mustFinishInPhase)
		{
			Sequence sequence;
			lock (_sequences)
			{
				if (_sequences.ContainsKey(key))
				{
					return;
				}
				sequence = new Sequence(phase, mustFinishInPhase);
				_sequences[key] = sequence;
			}
			if (phase != null)
			{
				phase.AddJob(sequence);
			}
		}

		/// <summary>
		/// Puts a task into a sequence after every task of the same or a lower order.
		/// </summary>
		public static void AddTask(object key, int order, IThreadTask task)
		{
			Sequence sequence = Get(key);
			if (sequence == null || task == null)
			{
				return;
			}
			lock (sequence.Tasks)
			{
				int index = sequence.Tasks.Count;
				while (index > 0 && sequence.Tasks[index - 1].Key > order)
				{
					index--;
				}
				sequence.Tasks.Insert(index, new KeyValuePair<int, IThreadTask>(order, task));
			}
		}

		public static void RemoveTask(object key, IThreadTask task)
		{
			Sequence sequence = Get(key);
			if (sequence == null)
			{
				return;
			}
			lock (sequence.Tasks)
			{
				sequence.Tasks.RemoveAll(t => ReferenceEquals(t.Value, task));
			}
		}

		public static void DestroySequence(object key)
		{
			Sequence sequence;
			lock (_sequences)
			{
				if (!_sequences.TryGetValue(key, out sequence))
				{
					return;
				}
				_sequences.Remove(key);
			}
			if (sequence.Phase != null)
			{
				sequence.Phase.RemoveJob(sequence);
			}
		}

		private static Sequence Get(object key)
		{
			Sequence sequence;
			lock (_sequences)
			{
				_sequences.TryGetValue(key, out sequence);
			}
			return sequence;
		}
	}
}
