// Replacement for the framework's RandomSelection (picks one of its things at random, each in proportion to its likelihood), written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Help;

namespace SeltaVel.Core.Widgets
{
	public class RandomSelection<T> where T : class
	{
		public delegate float FnGetLikelihood(T thing);

		public List<T> Things { get; } = new List<T>();

		/// <summary>The chance (0 to 1) that nothing is picked.</summary>
		public float NullChance { get; set; }

		public void Add(T thing)
		{
			Things.Add(thing);
		}

		public void Remove(T thing)
		{
			Things.Remove(thing);
		}

		/// <summary>One thing picked at random by likelihood, or null (by NullChance, or when no thing is likely).</summary>
		public T Select(FnGetLikelihood likelihood)
		{
			if (Things.Count == 0 || (NullChance > 0f && Aux.Rnd.NextFloat(0f, 1f) < NullChance))
			{
				return null;
			}
			List<float> weights = new List<float>(Things.Count);
			foreach (T thing in Things)
			{
				weights.Add(likelihood(thing));
			}
			int index = Aux.RandomFromWeights(weights);
			return index < 0 ? null : Things[index];
		}
	}
}
