/*
 * Describes one hit found by a grid cast: where the ray entered and left, what was hit (block,
 * missile, avatar, shield or balloon) and what can take damage. Hit objects come from a shared
 * pool: a Setup overload fills one before it is added to a return, and Recycle clears its
 * references and sets HitSource back to Block for reuse. Armour and volume values fall back to 1
 * when no block was hit.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.ObjectPooling.Concurrency.ReallySimple;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Missiles;
using SeltaVel.GridCasts.Interfaces;
using UnityEngine;

namespace SeltaVel.GridCasts
{
    public class GridCastHit : BasicHit, IReallySimpleRecycle
    {
        /// <summary>
        /// False when no block was hit.
        /// </summary>
        public bool StructuralComponent => BlockHit != null && BlockHit.item.ExtraSettings.StructuralComponent;
        
        public float ArmourClass => BlockHit != null ? BlockHit.GetArmourClass() : 1f;
        public float VolumeFactor => BlockHit != null ? BlockHit.item.SizeInfo.VolumeFactor : 1f;

        public Block BlockHit { get; set; }

        public HitSource HitSource { get; set; }

        public IDamageable DamageableObject { get; set; }

        public IAllConstructBlock ConstructInvolved{ get; set; }  // whosThis

        /// <summary>
        /// Uses the in point as the cell in point, and the global ray direction as the local
        /// direction too.
        /// </summary>
        public void Setup(Vector3 inPointLocal, ITransformer transformationTransform, float rayLengthToInPoint, HitSource source, Vector3 rayDirection)
        {
            Setup(inPointLocal, inPointLocal, transformationTransform, rayLengthToInPoint, source, rayDirection, rayDirection);
        }

        public void Setup(Vector3 inPointLocal, Vector3 cellInPointLocal, ITransformer transformationTransform, float rayLengthToInPoint, HitSource source, Vector3 rayDirection, Vector3 rayLocalDirection)
        {
            // Marks the pooled object as taken and clears the cached global points and normals, so
            // nothing from its previous use carries over.
            InUse = true;
            TransformationTransform = transformationTransform;
            InPointLocal = inPointLocal;
            CellInPointLocal = cellInPointLocal;
            TotalLengthOfRay = rayLengthToInPoint;
            HitSource = source;
            RayDirection = rayDirection;
            RayLocalDirection = rayLocalDirection;
            _inPointGlobal = Vector3.zero;
            _outPointGlobal = Vector3.zero;
            _globalNormal = Vector3.zero;
            _globalNormalOutHole = Vector3.zero;
            // A null transformer is logged, throttled to once per frame, and setup still
            // completes.
            if (TransformationTransform == null)
            {
                AdvLogger.LogError("The transformer was null.", LogOptions.LogOncePerFrame | LogOptions.IncludeStackTrace);
            }
        }

        public void Setup(Vector3 inPointGlobal, Vector3 outPointGlobal, Vector3 normalGlobal, float rayLengthToInPoint)
        {
            // TotalLengthOfRay is assigned after the base call, so it always holds the length
            // given here.
            Setup(inPointGlobal, outPointGlobal, normalGlobal,normalGlobal);
            TotalLengthOfRay = rayLengthToInPoint;
        }

        public override void Recycle(bool calledProperly = true)
        {
            // References are cleared after the base recycle so a pooled hit keeps no block,
            // construct or damageable object alive.
            base.Recycle(calledProperly);
            DamageableObject = null;
            ConstructInvolved = null;
            BlockHit = null;
            HitSource = HitSource.Block;
        }


        /// <summary>
        /// A constant 10 metres, whatever was hit.
        /// </summary>
        public override Length GetMaximumMaterialThickness()
        {
            return new Length(10d, LengthUnit.Metre);
        }

        /// <summary>
        /// Checks that the GridCastHit is correct... that it has values that make sense. It is a way to spot.
        /// </summary>
        public override void CheckHit()
        {
            // A block hit whose global in point is still exactly zero is taken as never
            // initialised; warnings are skipped in release builds.
            if (HitSource == HitSource.Block && InPointGlobal == Vector3.zero)
                AdvLogger.LogWarning("GridCastHit not initialised properly", LogOptions.LogOncePerFrame | LogOptions.IncludeStackTrace | LogOptions.DontLogInRelease);
        }

        public Vector3i FindLocalCellForExplosion()
        {
            // Needs ConstructInvolved to be set, which the shield path does in ObjectCasting.
            return ConstructInvolved.AllBasicsRestricted.ElementStorage.FindEmptyCellForExplosion(InPointLocal, RayLocalDirection, LocalNormal);
        }
    }
}
