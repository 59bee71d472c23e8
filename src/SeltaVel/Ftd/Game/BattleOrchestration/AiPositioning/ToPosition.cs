/*
 * A friendly unit being placed, with its target, tether, height limits, latest score and last
 * movement step. Shift moves the unit and then fixes its height against the surface. Reset puts it
 * back at the given position with no step recorded.
 */
using SeltaVel.Core.Types;
using JetBrains.Annotations;

namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    public class ToPosition : BaseObject
    {
        public ToPosition(int id) : base(id)
        {
        }

        [CanBeNull]
        public ToTarget Target
        {
            get;
            set;
        }

        public bool IsStatic
        {
            get;
            set;
        }

        /// <summary>
        /// The distance this unit may operate from its fleet (i.e. individual force radius of operation)
        /// </summary>
        public double MaxDistanceFromTeather
        {
            get;
            set;
        } = CampaignConstants.MaxDistanceFromFleetInBattleSetup;

        /// <summary>
        /// Fleet location
        /// </summary>
        public Vector3d UniversalTeatherLocation
        {
            get;
            set;
        }

        /// <summary>
        /// A value of -1 means no preferred range, and the scorer then skips its range check. An
        /// IdealHeightAboveSurface of -1 likewise turns off surface following.
        /// </summary>
        public double DesiredDistanceFromTarget { get; set; } = -1;
        public float? MaximumAltitude { get; set; } = null;
        public float IdealHeightAboveSurface { get; set; } = -1;

        public Score Score { get; set; } = new Score();

        /// <summary>
        /// Air by default, which the scorer gives no terrain penalty.
        /// </summary>
        public ForceTravelRestrictions TravelRestrictions = ForceTravelRestrictions.Air;

        public Vector3d LastShift = Vector3d.Zero;

        public void Shift(Vector3d originalPosition, Vector3d shift, IAltitudeProbe altitudeProbe)
        {
            UniversalPosition = originalPosition + shift;

            LastShift = shift;

            var surfaceAltitude = altitudeProbe.AltitudeOfSurface(UniversalPosition);
            var yShift = UniversalPosition;

            // Height is set in order: follow the surface first, then cap at MaximumAltitude, then
            // lift to at least the surface, so the surface wins when the cap lies below it.
            // Example: surface 10, ideal 20 and cap 25 give 25, while a cap of 5 gives 10.
            if (IdealHeightAboveSurface >= 0)
            {
                yShift.y = surfaceAltitude + IdealHeightAboveSurface;
            }

            if (MaximumAltitude.HasValue)
            {
                yShift.y = System.Math.Min(yShift.y, (float) MaximumAltitude.Value);
            }

            yShift.y = System.Math.Max(yShift.y, surfaceAltitude);

            UniversalPosition = yShift;
        }

        public void Reset(Vector3d originalPosition)
        {
            UniversalPosition = originalPosition;
            LastShift = Vector3d.Zero;
        }
    }
}
