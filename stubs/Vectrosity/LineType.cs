// Stand-in for Vectrosity's LineType, written from its callers.
namespace Vectrosity
{
	/// <summary>
	/// How a line's points are joined: one continuous line, separate segments, or single points.
	/// </summary>
	public enum LineType
	{
		Continuous,
		Discrete,
		Points
	}
}
