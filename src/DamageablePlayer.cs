/*
 * Routes damage that hits a player collider to a linked damage processor and tags it with this
 * collider's body part and damage factor. On a client nothing is applied, and if no processor is
 * linked a warning is logged instead.
 */
using UnityEngine;
using SeltaVel.Effects;
using SeltaVel.Ftd.Avatar.Control;
using SeltaVel.Modding;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Core;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ftd.Avatar.Respawning;
using SeltaVel.Core.Id;

public class DamageablePlayer : Damageable
{
    public IDamageProcessor playerHealth;

    public override void ApplyDamage(IDamageDescription DD)
    {
        // When the network type is Client this branch is empty, so the damage is dropped here.
        if (Net.NetworkType == NetworkType.Client)
        {
        }
        else
        {
            if (playerHealth != null)
            {
                // bodyPart defaults to NA and DamageFactor defaults to 1 unless they are set on
                // the component.
                playerHealth.ApplyDamage(DD, bodyPart, DamageFactor);
            }
            else
            {
                SeltaVel.Core.Logger.AdvLogger.LogWarning("Damageable Player is not linked to a damage processor", LogOptions._AlertDevInGame);
            }
        }
    }


    public enumBodyPart bodyPart = enumBodyPart.NA;
    public float DamageFactor = 1f;
    public float ColliderHeightOffset = 0f;
    /// <summary>
    /// Overrides the base default of false.
    /// </summary>
    public override bool RequireRaycastForExplosion { get { return true; } }

    /// <summary>
    /// Looks up the Rigidbody with GetComponent on every access instead of storing it.
    /// </summary>
    public override Rigidbody Rigidbody { get { return GetComponent<Rigidbody>(); } }
}
