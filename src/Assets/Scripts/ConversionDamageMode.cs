/*
 * Chooses whether damage is ignored, forced or retained when something is converted.
 */
namespace Assets.Scripts
{
	public enum ConversionDamageMode
	{
		IgnoreDamage,
		ForceDamage,
		RetainDamage
	}
}
