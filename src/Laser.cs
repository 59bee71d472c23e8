/*
 * Two laser beam components that shorten a line renderer to where a forward ray first strikes
 * something. The infrequent variant refreshes on a repeating timer. It tries a physics raycast
 * first and falls back to a grid cast against every construct only when that misses. The per-frame
 * variant grid casts on each Update and also checks terrain. It exposes what was hit, the
 * resulting length and end point, and, optionally, how much smoke lies along the beam. Both only
 * move line-renderer point 1 to (0, 0, length).
 */
using System;
using SeltaVel.Core.Unity;
using SeltaVel.Effects.Creators;
using SeltaVel.Effects.Creators.Lasers;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Core.Id;
using UnityEngine;
using Random = UnityEngine.Random;

//For lasers fired out to max length every so often
public class LaserBeamInfrequent : LaserBeams
{
    private GridCasting _ourCaster = new GridCasting();

    public override void UncommonStart()
    {
        // The first render comes after 0.05 s and then repeats every 2 s; the method is looked up
        // by its string name, so renaming RenderLaser stops the timer from finding it.
        InvokeRepeating("RenderLaser", 0.05f, 2.0f);
    }

    public override void RenderLaser()
    {
        float beamLength = maxLength;

        // A physics hit wins outright, so the grid cast is skipped and a construct block nearer
        // than the collider is not considered.
        if (Physics.Raycast(myTransform.position, myTransform.forward, out var raycastHit, maxLength, (int) LayerMasks.noShield))
        {
            beamLength = raycastHit.distance;
        }
        else
        {
            _ourCaster.Setup(myTransform.position, myTransform.forward, maxLength);
            GridCastReturn hit = _ourCaster.AllConstructs(StaticConstructablesManager.constructables);

            if (hit.HitSomething)
                beamLength = hit.FirstHit.TotalLengthOfRay;

            // FirstHit is read before this call; any new reads of the result must stay above it.
            hit.FinishedWithForNow();
        }

        LineRenderer.SetPosition(1, new Vector3(0f, 0f, beamLength));
    }
}

public class LaserBeamThingHit : LaserBeams
{
    private readonly GridCasting _ourGridCaster = new GridCasting();

    public Vector3 EndPoint
    {
        get
        {
            // This uses the length from the last RenderLaser call, so it lags by up to one Update.
            return myTransform.position + myTransform.forward*BeamLength;
        }
    }

    /// <summary>
    /// This is null after a miss or after OnDestroy.
    /// </summary>
    public IAllConstructBlock ThingHit { get; private set; }
    public float BeamLength { get; private set; }
    public bool IssueWarning { get; set; } = false;
    public bool AffectedBySmoke { get; set; }
    public bool WeHitSmoke { get; private set; }
    public float SmokeStrength { get; private set; }

    public void Update()
    {
        RenderLaser();
    }

    protected override void OnDestroy()
    {
        ThingHit = null;
    }

    public override void RenderLaser()
    {
        WeHitSmoke = false;

        _ourGridCaster.Setup(myTransform.position, myTransform.forward, maxLength);
        GridCastReturn hit = _ourGridCaster.AllConstructs(StaticConstructablesManager.constructables);
        // Terrain is checked against the same result before HitSomething is read, so terrain can
        // count as the first hit.
        TerrainCast.CheckPath(hit);

        if (hit.HitSomething)
        {
            BeamLength = hit.FirstHit.TotalLengthOfRay;
            ThingHit = hit.FirstHit.ConstructInvolved;

            if (AffectedBySmoke)
            {
                // Smoke is measured only up to the entry point of the first hit. On a miss, or
                // when AffectedBySmoke is false, SmokeStrength keeps its previous value; only
                // WeHitSmoke is reset.
                SmokeStrength = LaserDamageHelper.TotalSmokeBetweenPoints(myTransform.position, hit.FirstHit.InPointGlobal, ObjectId.NoLinkage);

                if (SmokeStrength > LaserConstants.DetectionSmokeThreshold)
                {
                    WeHitSmoke = true;
                }
            }

            // A warning is raised only for block hits and is reported on the hit block's main
            // construct at that block's local position.
            if (IssueWarning && hit.FirstHit.HitSource == HitSource.Block)
            {
                hit.FirstHit.BlockHit.MainConstruct.WarningsRestricted.MissileLaserReceivedHere(hit.FirstHit.BlockHit.LocalPosition);
            }
        }
        else
        {
            BeamLength = maxLength;
            ThingHit = null;
            WeHitSmoke = false;
        }

        LineRenderer.SetPosition(1, new Vector3(0f, 0f, BeamLength));
        // This is released after every read of FirstHit, including the one inside the warning
        // branch.
        hit.FinishedWithForNow();
    }
}
