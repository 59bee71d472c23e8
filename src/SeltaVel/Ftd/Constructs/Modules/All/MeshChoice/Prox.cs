/*
 * Three proximity results; Empty is value 0 and the default.
 */
namespace SeltaVel.Ftd.Constructs.Modules.All.MeshChoice
{
	public enum Prox
	{
		Empty,
		Different,
		Same
	}
}
