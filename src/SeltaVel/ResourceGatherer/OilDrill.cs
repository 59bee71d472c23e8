/*
 * Draws a drill cable from a block down to the sea bed at a resource zone. BlockStart builds the
 * line renderer, registers it with the construct's carried objects and creates a five-point
 * spline. While active, the cable end moves from the block toward the drill point over five
 * seconds. While inactive, the line is hidden and the timer keeps resetting, so the descent
 * restarts on each activation.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Creators;
using SeltaVel.Ftd.Planets.World;
using UnityEngine;

namespace SeltaVel.ResourceGatherer
{
    public class OilDrill : ResourceGathererAbstract
    {
        /// <summary>
        /// Random offsets of up to 10 units per axis, fixed per drill, so several drills in one
        /// zone hit different points.
        /// </summary>
        private readonly float _xOffset = Aux.Rnd.NextFloat(-10f, 10f);
        private readonly float _zOffset = Aux.Rnd.NextFloat(-10f, 10f);
        private Vector3 _drillPoint;
        private LineRenderer _lineRenderer;
        private SplineCurve _curve;
        private GameTime _lastInactiveTime = new GameTime();

        public override void BlockStart()
        {
            base.BlockStart();

            _lineRenderer = new LineRendererMaker(GameWorldPosition, GameWorldRotation) { MaterialToUse = StaticInstantiables.DrillCable.Get() }.MakeLineRenderer();

            GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, _lineRenderer.gameObject, LocalPosition, LocalRotation, LevelOfDetail.High));
            // Tiles the cable texture 50 times along its length.
            _lineRenderer.sharedMaterial.mainTextureScale = new Vector2(50,1);

            _curve = new SplineCurve(5, 20);
        }
        
        protected override void UpdateWhileActive(ITimeStep ts)
        {
            // The drill point's height is the sea-bed level added to the zone's safe position.
            _drillPoint = _resourceZone.SafePosition + new Vector3(_xOffset, WorldSpecification.i.BoardLayout.SeaBed, _zOffset);
            var boltOrigin = GameWorldPosition;
            // The cable end's progress is the time since the last inactive frame divided by five,
            // capped at 1. After 2.5 s the end is halfway down.
            var lerp = Vector3.Lerp(boltOrigin, _drillPoint, Mathf.Clamp01(_lastInactiveTime.Since / 5f));

            var up = GameWorldUp;
            // The first three points hold the cable straight down under the block before it curves
            // toward the end. The end point is doubled.
            _curve.ControlPoints[0] = boltOrigin - up * 0.5f;
            _curve.ControlPoints[1] = boltOrigin - up * 0.5f;
            _curve.ControlPoints[2] = boltOrigin - up * 2f;

            _curve.ControlPoints[3] = lerp;
            _curve.ControlPoints[4] = lerp;

            _curve.CreateSplineCurve();
            _curve.UpdateLineRenderer(_lineRenderer);
        }

        protected override void UpdateWhileInactive(ITimeStep ts)
        {
            _lineRenderer.positionCount = 0;
            // Reset on every inactive frame, so the five-second descent counts from the moment
            // activity resumes.
            _lastInactiveTime.Now();
        }
    }
}
