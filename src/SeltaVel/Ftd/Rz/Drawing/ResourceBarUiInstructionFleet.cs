/*
 * Supplies the hover tooltip values for a fleet's bar by summing energy or material, and their
 * capacities, across the fleet's forces at hover time. Changes to the fleet's force list are
 * therefore reflected. CleanUp drops the fleet reference.
 */
using System.Linq;
using SeltaVel.Core.Drawing;

namespace SeltaVel.Ftd.Rz.Drawing
{
    public class ResourceBarUiInstructionFleet : BaseResourceBarUiInstruction
    {
        private Fleet _fleet;

        public ResourceBarUiInstructionFleet(Fleet fleet, enumResourceType type) : base(type)
        {
            _fleet = fleet;
            // Uses the fleet id's ObjectId with the resource type, so a fleet's two bars get
            // different strings.
            tooltipString = "zz" + _fleet.Id.ObjectId + type;
        }

        protected override void GetEnergy(out float f, out float f1)
        {
            // A fleet with no forces gives 0 of 0.
            f = _fleet.forces.Sum(t => t.ZENLELIX.Energy);
            f1 = _fleet.forces.Sum(t => t.ZENLELIX.EnergyCapacity);
        }

        protected override void GetMaterial(out float f, out float f1)
        {
            f = _fleet.forces.Sum(t => t.ZENLELIX.Material);
            f1 = _fleet.forces.Sum(t => t.ZENLELIX.MaterialCapacity);
        }

        public override IUiInstruction CleanUp()
        {
            // Releases the fleet reference and returns null.
            _fleet = null;
            return null;
        }
    }
}
