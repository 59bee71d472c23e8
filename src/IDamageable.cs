/*
 * Damage target exposing Rigidbody, Transform, a construct lookup and ApplyDamage, which takes a
 * damage description.
 */
using SeltaVel.Ftd.DamageModels;
using UnityEngine;

public interface IDamageable
{
	Rigidbody Rigidbody{get;}
	Transform transform { get; }

	bool RequireRaycastForExplosion { get; }

	AllConstruct GetC();
	void ApplyDamage(IDamageDescription DD);
}
