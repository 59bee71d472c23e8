
/// <summary>
/// Feeler for advanced ammo networks that carries a module capacity value.
/// </summary>
public class AdvAmmoFeeler : GenericFeeler<AdvAmmoNode>
{
	public AdvAmmoFeeler(AdvAmmoNode node) : base(node)
	{
	}

	public int ModuleCapacity;
}
