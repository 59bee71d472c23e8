/*
 * Runs a balloon physics object that is tied to a BalloonDeployer and listed in the shared balloon
 * collection from Awake until it is released or destroyed. Setup records the creation time and the
 * deployer, and supplies the Rigidbody and target rotation that FixedUpdate uses. Each fixed step
 * the balloon eases back toward upright, pushes upward once released, and destroys itself when it
 * has no deployer. Damage drains a health pool. When health reaches 1 or below while the deployer
 * is alive, the deployer is told on the main thread.
 */
using SeltaVel.Core.Logger;
using UnityEngine;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Core.Unity;
using SeltaVel.Core.UniverseRepresentation.Positioning;


public class HotAirBalloon : ThreadedGameObject, IDamageable
{
    /// <summary>
    /// Health starts at 100. ApplyDamage ignores further hits once it is at 1 or below, and clamps
    /// it at zero.
    /// </summary>
    private float _health = 100f;

    private Quaternion _correctRot;

    private Transform _attachmentTransform;

    private GameTime _createTime = new GameTime();
    public BalloonDeployer BalloonDeployer;

    private bool _released;


    public override void Awake()
    {
        base.Awake();
        
        SetFrame(new GlobalPositionFromTransform(PlanetList.MainFrame, transform));
        // Transform.Find returns null when there is no child named "attachment", and every
        // attachment getter below reads through this reference.
        _attachmentTransform = transform.Find("attachment");
        Objects.Instance.Balloons.Add(this);
        TransformOrganiser.Instance.Organise(transform, "Balloons");
        gameObject.SetLayer(Layers.Default);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Objects.Instance.Balloons.Remove(this);
    }

    public void Setup(BalloonDeployer ourBalloonDeployer)
    {
        _createTime.Now();
        this.BalloonDeployer = ourBalloonDeployer;
        // LookRotation(forward, up) is the identity orientation, so the balloon levels itself to
        // the world axes.
        _correctRot = Quaternion.LookRotation(Vector3.forward, Vector3.up);
        this.transform.name = "balloon";
        Rigidbody = GetComponent<Rigidbody>();
    }

    public float GetAge()
    {
        return _createTime.Since;
    }


    public void FixedUpdate()
    {
        

        // With a 0.02 s step, t is 0.2, so each step closes a fifth of the remaining angle to
        // upright.
        transform.rotation = Quaternion.Slerp(transform.rotation, _correctRot, 10f*Time.deltaTime);
        if (_released)
        {
            // Once released, the same upward force is added every fixed step, and the balloon
            // keeps climbing until something destroys it.
            Rigidbody.AddForce(Vector3.up*50f);
        }
        if (BalloonDeployer == null)
        {
            Destroy(gameObject);
        }
    }


    public Transform GetAttachmentTransform()
    {
        return _attachmentTransform;
    }

    public Vector3 GetAttachmentPosition()
    {
        return _attachmentTransform.position;
    }

    public Vector3 GetAttachmentPosition(float updownOffset)
    {
        // The offset runs along the attachment's own up axis, so a negative value moves the point
        // below the attachment.
        return GetAttachmentPosition() + _attachmentTransform.up*updownOffset;
    }

    public AllConstruct GetC()
    {
        return null;
    }

    [ExtraThread("Should be callable from extra thread")]
    public void ApplyDamage(IDamageDescription DD)
    {
        // Returning early keeps a downed balloon from dispatching BalloonDestroyed a second time.
        if (_health <= 1f) 
            return;
        
        if (BalloonDeployer == null || BalloonDeployer.MainConstruct.SettingsRestricted.AllowDamage)
        {
            // Example: health 30 and a computed damage of 50 give -20, which is clamped to 0 and
            // then triggers the dispatch below.
            _health -= DD.CalculateDamage(1f, _health, SafePosition);
            _health = Mathf.Max(0f, _health);

            if (_health <= 1f && BalloonDeployer != null && BalloonDeployer.IsAlive)
            {
                // ApplyDamage may run on an extra thread, so the deployer callback is sent to the
                // main thread.
                GameEvents.Callbacks.DispatchToMainThread(BalloonDeployer.BalloonDestroyed);
            }
        }
    }

    public bool RequireRaycastForExplosion
    {
        get;
    } = false;


    Transform IDamageable.transform
    {
        get { return base.transform; }
    }

    public float Scale {get; internal set;} = 1f;

    /// <summary>
    /// Release disables the collider so nothing can hit the balloon, drops it from the balloon
    /// list, and lets FixedUpdate start lifting it.
    /// </summary>
    public void Release()
    {
        _released = true;
        GetComponent<Collider>().enabled = false;
        Objects.Instance.Balloons.Remove(this);
    }
}
