/*
 * Base component for IDamageable with default behaviour: damage is ignored, explosions are
 * triggered without needing a raycast, and GetC returns null. Subclasses override what they need.
 */
using UnityEngine;
using SeltaVel.Ftd.DamageModels;
public class Damageable : MonoBehaviour, IDamageable {
    public virtual Rigidbody Rigidbody { get; protected set; }

    public virtual bool TriggerExplosion { get { return true; } }

    public virtual bool RequireRaycastForExplosion { get { return false; } }

    public virtual void ApplyDamage(
      IDamageDescription DD)
    {
    }

    Transform IDamageable.transform { get { return transform; } }

    public virtual AllConstruct GetC() { return null; }
}
