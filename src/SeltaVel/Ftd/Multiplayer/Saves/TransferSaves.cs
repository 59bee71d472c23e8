/*
 * Converts instance specifications and fleets to and from byte arrays through BinaryFormatHelper.
 * A fleet is first turned into a WorldStateFleet built for synchronisation, so DeserialiseFleet
 * returns that snapshot type rather than a Fleet. Test only runs a serialise-then-deserialise
 * round trip and discards the result.
 */
using SeltaVel.Core.Serialisation.BinaryFormatting;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;

namespace SeltaVel.Ftd.Multiplayer.Saves
{
    public static class TransferSaves
    {
        public static byte[] Serialise(InstanceSpecification i)
        {
            return BinaryFormatHelper.ToBytes(i);
        }

        public static InstanceSpecification Deserialise(byte[] bytes)
        {
            return BinaryFormatHelper.FromBytes<InstanceSpecification>(bytes);
        }

        public static void Test()
        {
            Deserialise(Serialise(InstanceSpecification.i));
        }

        public static byte[] SerialiseFleet(this Fleet i)
        {
            return BinaryFormatHelper.ToBytes(FleetForceSaveSynch.ConstructWorldStateFleet(i,
                FleetForceSaveSynch.ConstructionReason.Synch));
        }

        public static WorldStateFleet DeserialiseFleet(this byte[] bytes)
        {
            return BinaryFormatHelper.FromBytes<WorldStateFleet>(bytes);
        }
    }
}
