/*
 * Holds per-block wheel settings as serialised variables: a track material GUID defaulting to
 * Track's first listed material, and a track id defaulting to 1.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using System;
using System.Linq;

namespace SeltaVel.Blocks.Wheels
{
    public class WheelSetupData : PrototypeSystem
    {
        [Variable(0u, "", "")]
        public Var<Guid> TrackMaterial { get; set; } = new Var<Guid>(Track.PotentialTrackGuids.FirstOrDefault());

        [Variable(1u, "", "")]
        public Var<uint> TrackId { get; set; } = new Var<uint>(1U);


        public WheelSetupData(uint uniqueId) : base(uniqueId)
        {
        }
    }
}
