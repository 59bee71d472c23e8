/*
 * Supplies the hover tooltip values for one force's bar. It reads current and maximum energy or
 * material from the force's resource store each time the tip is built, and drops the force
 * reference on CleanUp.
 */
using SeltaVel.Core.Drawing;

namespace SeltaVel.Ftd.Rz.Drawing
{
    public class ResourceBarUiInstruction : BaseResourceBarUiInstruction
    {
        private Force _force;

        public ResourceBarUiInstruction(Force force, enumResourceType type) : base(type)
        {
            _force = force;
            // Combines "zz", the force id and the resource type name, so the material and energy
            // bars of one force get different strings.
            tooltipString = "zz" + force.Id.Id + type;
        }

        protected override void GetEnergy(out float f, out float f1)
        {
            var resourcePacket = _force.GetResourceStore().iEnergy;
            f = resourcePacket.fQuantity;
            f1 = resourcePacket.Maximum;
        }

        protected override void GetMaterial(out float f, out float f1)
        {
            // Read at hover time, so the tooltip shows the store's current values rather than
            // those from when the bar was drawn.
            var resourcePacket = _force.GetResourceStore().iMaterial;
            f = resourcePacket.fQuantity;
            f1 = resourcePacket.Maximum;
        }

        public override IUiInstruction CleanUp()
        {
            // Releases the force reference and returns null.
            _force = null;
            return null;
        }
    }
}
