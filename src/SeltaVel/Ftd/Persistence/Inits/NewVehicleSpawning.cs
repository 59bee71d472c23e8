/*
 * Makes an empty vehicle with blank creator details, places it at the force and takes it through
 * stages 1 and 2 of initialisation with no default blocks, then marks it dead. Its force name is
 * GUIDE.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus;
using static SeltaVel.Core.UniverseRepresentation.PlanetList;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.Ftd.Persistence.Inits
{
    public class NewVehicleSpawning : AbstractConstructMaker
    {
        public override MainConstruct GetConstruct(Force force, bool forceIsNew)
        {
            var c = new Vehicle();

            var miscDataSerialisation = new MiscDataSerialisation();
            var configurationManagerComponentLinker = new ConfigurationManagerComponentLinker();
            // The vehicle's global position is linked to the main frame before its main-thread
            // position and rotation are copied from the force.
            c.CONSTRUCT(force, new GlobalPositionLinkableToTransform(MainFrame), new CreatorDetails());
            c.MainThreadPosition = force.GetGamePositionOfForce();
            c.MainThreadRotation = force.GetGameRotationOfForce();

            c.InitialiseStage1(miscDataSerialisation, configurationManagerComponentLinker);
            c.InitialiseStage2(miscDataSerialisation, configurationManagerComponentLinker);

            c.SetDead();
            return c;
        }



        public override string GetNameForForce()
        {
            return "GUIDE";
        }

        public override enumConstructableTypes GetConstructType()
        {
            return enumConstructableTypes.vehicle;
        }
    }
}
