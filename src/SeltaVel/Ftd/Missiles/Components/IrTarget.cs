/*
 * Holds a targetable object together with a float score named Fom.
 */
namespace SeltaVel.Ftd.Missiles.Components
{
    public class IrTarget
    {
        public I_Targetable Target;

        public float Fom;
    }
}
