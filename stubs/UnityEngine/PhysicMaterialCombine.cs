// Stand-in for the engine's PhysicMaterialCombine, written from its callers.
namespace UnityEngine
{
	public enum PhysicMaterialCombine
	{
		Average = 0,
		Minimum = 2,
		Multiply = 1,
		Maximum = 3
	}
}
