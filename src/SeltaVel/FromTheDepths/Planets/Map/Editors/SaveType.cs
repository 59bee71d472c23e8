/*
 * Editor save mode: none, a new save, or an overwrite. None is the zero default.
 */
namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public enum SaveType
	{
		None,
		New,
		Overwrite
	}
}
