using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public static class ProtoSync
	{
		private static readonly Dictionary<Type, AttribSet> _sets = new Dictionary<Type, AttribSet>();

		/// <summary>The variable properties of the type; gathered on the first request, then kept.</summary>
		public static AttribSet Gather(Type type)
		{
			lock (_sets)
			{
				AttribSet set;
				if (!_sets.TryGetValue(type, out set))
				{
					set = new AttribSet(type);
					_sets[type] = set;
				}
				return set;
			}
		}
	}
}
