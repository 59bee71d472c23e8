// Replacement for the framework's BoardTypes, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Circuits
{
	/// <summary>
	/// The component types each kind of board lets players place.
	/// </summary>
	public static class BoardTypes
	{
		public static List<ComponentType> FtdBreadboard { get; } = new List<ComponentType>();

		public static List<ComponentType> FtdAiBreadboard { get; } = new List<ComponentType>();

		/// <summary>
		/// A kind of component that can be placed on a board.
		/// </summary>
		public class ComponentType
		{
			public ComponentType(Type type)
			{
				Type = type;
			}

			public Type Type { get; private set; }
		}
	}
}
