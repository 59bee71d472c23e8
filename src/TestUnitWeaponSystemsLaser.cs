/*
 * Laser weapon of the test unit: it fires instant beams through LaserDamageHelper along the
 * straight line to the target, without leading it, and shows a pulse beam that RunUpdate hides
 * once 0.1 seconds pass without a shot. Damage and armour piercing are scaled by the live factors,
 * and the aim is spread by the pattern's scaled inaccuracy.
 */
using System;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Effects.Creators.Lasers;
using UnityEngine;

public class TestUnitWeaponSystemsLaser : TestUnitWeaponSystemsBase
{
    private LaserBeams pulseBeam;

    public void Awake()
    {
        // The child named 'laser beam' must exist; otherwise Find returns null and reading
        // gameObject throws.
        this.pulseBeam = base.transform.Find("laser beam").gameObject.EnsureComponent<LaserBeams>();
        this.pulseBeam.SetWidth(0.1f);
    }

    public override void RunUpdate()
    {
        if (base.TimeSinceFiring > 0.1f)
        {
            this.pulseBeam.gameObject.SetActive(false);
        }
        QualFiringPattern qualFiringPattern = this.FiringPattern.Pop(this.TestTime);
        if (qualFiringPattern != null)
        {
            base.StartCoroutine(this.StartFiringPattern(qualFiringPattern, new Action<QualFiringPattern>(this.Fire)));
        }
    }

    private void Fire(QualFiringPattern pattern)
    {
        LaserRequestReturn request = new LaserRequestReturn(pattern.KineticDamage * this.iWeaponSystem.DamageFactor, pattern.ArmourPiercing * this.iWeaponSystem.APFactor, false);
        Vector3 exitPoint = this.FiringPoint;
        Vector3 normalized = (this.TargetPosition - this.FiringPoint).normalized;
        Vector3 direction = BoresightErrors.AdjustForAccuracy(normalized, pattern.Inaccuracy * this.iWeaponSystem.InaccuracyFactor);
        // A request not worth firing leaves the last-fire stamp unchanged, so the beam still hides
        // on schedule.
        if (request.WorthFiring)
        {
            base.TimeSinceFiring = 0f;
            LaserDamageHelper laserDamageHelper = new LaserDamageHelper();
            laserDamageHelper.SetTypes(false, false, false);
            Vector3 hitPoint = laserDamageHelper.Fire(exitPoint, direction, request, this.GunnerReward);
            this.pulseBeam.gameObject.SetActive(true);
            this.pulseBeam.SetRange(request.Range);
            this.pulseBeam.SetWidth(request.Width);
            this.DrawBeam(this.pulseBeam.LineRenderer, exitPoint, direction, hitPoint);
        }
    }

    private void DrawBeam(LineRenderer LR, Vector3 exitPoint, Vector3 direction, Vector3 hitPoint)
    {
        // The hit point is converted to local space because the line renderer is switched to local
        // coordinates, so the beam runs from this object's origin to the hit.
        Vector3 position = base.transform.InverseTransformPoint(hitPoint);
        int pointCount = 2;
        LR.useWorldSpace = false;
        LR.positionCount = pointCount;
        LR.SetPosition(0, Vector3.zero);
        LR.SetPosition(pointCount - 1, position);
    }
}
