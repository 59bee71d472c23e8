/*
 * Shows a red downward laser beam from the block while the gatherer is active and hides it while
 * inactive. BlockStart builds the beam, registers it with the construct's carried objects, hooks a
 * callback that pins its rotation, and starts it hidden. The active and inactive updates only
 * switch its visibility.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Timing;
using SeltaVel.Effects.Creators;
using SeltaVel.Effects.Creators.Lasers;
using UnityEngine;

namespace SeltaVel.ResourceGatherer
{
    public class ResourceGatherer : ResourceGathererAbstract
    {
        public CarriedObjectReference primaryBeam;

        public override void BlockStart()
        {
            base.BlockStart();

            // During unit testing no beam is made, so primaryBeam stays null.
            if (!Constants.Get.IsUnitTesting)
            {
                var beam = new LaserBeamMaker(GameWorldPosition, GameWorldRotation)
                {
                    MaxLength       = 500,
                    Width           = 0.2f,
                    Color           = Color.red,
                    LocalPosition   = new Vector3(0, -0.6f, 0)
                }.MakeBeam<LaserBeam>();

                primaryBeam = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, beam, LocalPosition, LocalRotation, LevelOfDetail.High));
                // The callback resets the rotation to 90 degrees about X each time, holding the
                // beam pointed straight down.
                primaryBeam.Callback = HandleBeamAngle;
                // Starts hidden until the first active update.
                primaryBeam.SetActive(false);
            }
        }

        private void HandleBeamAngle(ICarriedObjectReference obj, ITimeStep dt)
        {
            primaryBeam.SetRotation(Quaternion.Euler(90f, 0, 0f));
        }
        
        protected override void UpdateWhileActive(ITimeStep ts)
        {
            primaryBeam.SetActive(true);
        }

        protected override void UpdateWhileInactive(ITimeStep ts)
        {
            primaryBeam.SetActive(false);
        }
    }
}
