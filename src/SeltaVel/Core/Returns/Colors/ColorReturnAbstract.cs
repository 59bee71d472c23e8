using UnityEngine;

namespace SeltaVel.Core.Returns.Colors
{
	/// <summary>
	/// Base for the things that give a colour for as long as they are valid.
	/// </summary>
	public abstract class ColorReturnAbstract
	{
		public abstract Color Color { get; }

		public abstract bool Valid { get; }
	}
}
