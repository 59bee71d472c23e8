// Replacement for the framework's ISkinCallback, written from its callers.
using SeltaVel.Core.Types;

namespace SeltaVel.Common.Drag
{
	/// <summary>
	/// Told when the skin of a construct changed at a position.
	/// </summary>
	public interface ISkinCallback
	{
		void ElementChanged(Vector3i position);
	}
}
