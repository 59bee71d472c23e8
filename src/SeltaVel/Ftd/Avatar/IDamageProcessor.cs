/*
 * Applies a damage description to one body part, together with a DamageFactor.
 */
using SeltaVel.Ftd.DamageModels;

namespace SeltaVel.Ftd.Avatar
{
	public interface IDamageProcessor
	{
		void ApplyDamage(IDamageDescription DD, enumBodyPart bodyPart, float DamageFactor);
	}
}
