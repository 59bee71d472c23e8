// Stand-in for Vectrosity's Joins, written from its callers.
namespace Vectrosity
{
	/// <summary>
	/// How the corners between segments of a line are drawn.
	/// </summary>
	public enum Joins
	{
		Fill,
		Weld,
		None
	}
}
