using System.Collections.Generic;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A saved list of whole numbers.
	/// </summary>
	public class IntList : Var<List<int>>
	{
		public IntList() : base(new List<int>())
		{
		}

		public int Count => Us.Count;

		/// <summary>
		/// The stored number at the index.
		/// </summary>
		public int this[int index]
		{
			get { return Us[index]; }
			set { Us[index] = value; }
		}

		public void Add(int value)
		{
			Us.Add(value);
		}

		public bool Remove(int value)
		{
			return Us.Remove(value);
		}

		public bool Contains(int value)
		{
			return Us.Contains(value);
		}

		public void Clear()
		{
			Us.Clear();
		}

		public override void Reset()
		{
			Us.Clear();
		}
	}
}
