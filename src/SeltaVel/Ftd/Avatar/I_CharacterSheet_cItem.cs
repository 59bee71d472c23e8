/*
 * Notifies the item part when a skill is changed or added.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_CharacterSheet_cItem
	{
		void SkillChanged();

		void SkillAdded();
	}
}
