/*
 * Abstract base for guidance parts: subclasses must produce a fin control vector and may override
 * the per-tick Run hook. The static GetErrorSeed helper is shared with seekers that need a random
 * aiming-error direction.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.CSharp;
using SeltaVel.Ftd.Missiles.Ui;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    public abstract class MissileGuidance : MissileComponent
    {
        public abstract Vector3 ControlFins();

        protected MissileGuidance(MissileSize size, UIParameterBag bag):base(size, bag)
        {
        }

        public virtual void Run()
        {
        }
        /// <summary>
        /// Each axis gets a magnitude from 0.3 to 1 with a random sign, and the vector is then
        /// normalised. No axis can be near zero, so after normalising each component keeps at least
        /// 0.3/√3 ≈ 0.17 of the length.
        /// </summary>
        public static Vector3 GetErrorSeed()
        {
            float x = Aux.Rnd.NextFloat(0.3f, 1f) * ((Aux.Rnd.NextFloat(0f, 1f) < 0.5f) ? -1 : 1);
            float y = Aux.Rnd.NextFloat(0.3f, 1f) * ((Aux.Rnd.NextFloat(0f, 1f) < 0.5f) ? -1 : 1);
            float z = Aux.Rnd.NextFloat(0.3f, 1f) * ((Aux.Rnd.NextFloat(0f, 1f) < 0.5f) ? -1 : 1);
            return new Vector3(x, y, z).normalized;
        }
    }
}
