/*
 * Builds a fixed, ordered tutorial: a BuildInstructor is created, then thirteen InstructionSet
 * objects are filled with Instruction entries and appended to its Sets collection one after
 * another. Each Instruction pairs an integer position with a Guid, two axis vectors and a
 * RotationCheckType, and every set is bound to the same construct that the caller passes in.
 * Positions are laid out around a vertical column at x = 0, z = 0, and later sets fill positions
 * next to ones that earlier sets occupy. The order of the Add calls is therefore also the order in
 * which the steps are appended.
 */
using System;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials.Crams
{
    /// <summary>
    /// Holds no state, and its one member builds everything with new on every call, so repeated
    /// calls never share objects.
    /// </summary>
    public static class ApHeCramTutorial_Sets
    {
        /// <summary>
        /// Returns thirteen sets. After the one-instruction opening set they hold 3, 1, 1, 4, 4,
        /// 10, 12, 9, 6, 9, 1 and 1 instructions, 62 instructions in all. constructOfInterest is
        /// passed unchanged to every InstructionSet constructor and is not inspected here.
        /// </summary>
        public static BuildInstructor GetSets(AllConstruct constructOfInterest)
        {
            // Starts empty. Each set below is appended to its Sets collection right after that
            // set's instructions are added.
            var sets = new BuildInstructor();

            // Opening set, built with the two-argument constructor, with one instruction at the
            // origin (0,0,0). The connector column in the next set starts directly above it at y =
            // 1.
            var blankSet = new InstructionSet(constructOfInterest, "");
            blankSet.AddInstruction(new Instruction(new Vector3i(0, 0, 0), new Guid("8f461b33-37cf-4049-b04c-4aa0d2292e2d"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            sets.Sets.Add(blankSet);

            // Three instructions share one Guid and stack straight up at (0,1,0), (0,2,0) and
            // (0,3,0). They form the column that the packer, compactor, hardener and explosive
            // sets later surround at heights 1 to 3.
            var connectors = new InstructionSet(constructOfInterest, "Connectors", "Since we are building on a turret we will start with the \"spine\" of the CRAM cannon by setting up the connectors. " +
                                                                                 "These will serve to connect the firing piece and autoloaders in the following steps.");
            connectors.AddInstruction(new Instruction(new Vector3i(0, 1, 0), new Guid("64109192-fd8e-422b-a9e8-74295d3d74ea"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            connectors.AddInstruction(new Instruction(new Vector3i(0, 2, 0), new Guid("64109192-fd8e-422b-a9e8-74295d3d74ea"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            connectors.AddInstruction(new Instruction(new Vector3i(0, 3, 0), new Guid("64109192-fd8e-422b-a9e8-74295d3d74ea"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            sets.Sets.Add(connectors);

            var firePiece = new InstructionSet(constructOfInterest, "Firing Piece", 
                "Now that we've built the connectors high enough we can now add the firing piece. It's the main part of the CRAM cannon. " + 
                "Without it the CRAM cannon will not function!");
            // (0,4,0) caps the column one step above the top connector. The barrel row and the
            // ring of ten positions at y = 4 are all placed around this position.
            firePiece.AddInstruction(new Instruction(new Vector3i(0, 4, 0), new Guid("a97e03b0-e8da-49e2-9913-ad8c1826d869"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            sets.Sets.Add(firePiece);

            var elevPrecheck = new InstructionSet(constructOfInterest, "Prepare the Barrels!",
                "We're going to immediately start building an optimized barrel for the CRAM cannon. " + 
                "Since we are on a turret we will make use of the elevation barrel to maximize our vertical firing arc. We only need one elevation barrel.");
            // The first barrel position, (0,4,1), is one step along +z from the firing piece. The
            // next two sets continue the same row along +z.
            elevPrecheck.AddInstruction(new Instruction(new Vector3i(0, 4, 1), new Guid("bc292fe3-2330-4a01-8615-412a19fd7f6d"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            sets.Sets.Add(elevPrecheck);

            var smallBarrels = new InstructionSet(constructOfInterest, "More Barrels!", 
                "Next we will add the motor driven barrels. These allow the cannon to retain its large field of fire, even when regular barrels are added. " + 
                "For this cannon we are only going to need four motor driven barrels.");
            // Four positions with one Guid continue the row at z = 2 through 5, directly after z =
            // 1 from the previous set.
            smallBarrels.AddInstruction(new Instruction(new Vector3i(0, 4, 2), new Guid("54836777-b634-4a21-ab1e-2b0e426b640f"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            smallBarrels.AddInstruction(new Instruction(new Vector3i(0, 4, 3), new Guid("54836777-b634-4a21-ab1e-2b0e426b640f"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            smallBarrels.AddInstruction(new Instruction(new Vector3i(0, 4, 4), new Guid("54836777-b634-4a21-ab1e-2b0e426b640f"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            smallBarrels.AddInstruction(new Instruction(new Vector3i(0, 4, 5), new Guid("54836777-b634-4a21-ab1e-2b0e426b640f"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            sets.Sets.Add(smallBarrels);

            var regularBarrels = new InstructionSet(constructOfInterest, "Even More Barrels!", 
                "Finally we will add on four regular barrels to the end which will help improve the CRAM shell's speed and accuracy.");
            // Four more positions finish the row at z = 6 through 9, so the barrel line runs
            // unbroken from z = 1 to z = 9 at x = 0, y = 4.
            regularBarrels.AddInstruction(new Instruction(new Vector3i(0, 4, 6), new Guid("543fd6c7-fcf3-4df0-a4b2-891a8574b434"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            regularBarrels.AddInstruction(new Instruction(new Vector3i(0, 4, 7), new Guid("543fd6c7-fcf3-4df0-a4b2-891a8574b434"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            regularBarrels.AddInstruction(new Instruction(new Vector3i(0, 4, 8), new Guid("543fd6c7-fcf3-4df0-a4b2-891a8574b434"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            regularBarrels.AddInstruction(new Instruction(new Vector3i(0, 4, 9), new Guid("543fd6c7-fcf3-4df0-a4b2-891a8574b434"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            sets.Sets.Add(regularBarrels);

            var gaugeIncreasers = new InstructionSet(constructOfInterest, "Increasing the Gauge",
               "Gauge Increasers are vital to make CRAM cannons have the big boom that they're known for. We'll add on ten gauge increasers for this size of cannon.");
            // Ten distinct positions with one Guid on the y = 4 plane, none on the barrel line.
            // They are the three neighbours of (0,4,0) away from the barrel side, the three
            // positions two steps out on those axes, (-2,4,0), (2,4,0) and (0,4,-2), and all four
            // diagonals such as (1,4,1) and (-1,4,-1).
            gaugeIncreasers.AddInstruction(new Instruction(new Vector3i(-1, 4, 0), new Guid("9a3f63f4-48b6-4fe0-9f59-9fac3d073750"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            gaugeIncreasers.AddInstruction(new Instruction(new Vector3i(-1, 4, 1), new Guid("9a3f63f4-48b6-4fe0-9f59-9fac3d073750"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            gaugeIncreasers.AddInstruction(new Instruction(new Vector3i(-2, 4, 0), new Guid("9a3f63f4-48b6-4fe0-9f59-9fac3d073750"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            gaugeIncreasers.AddInstruction(new Instruction(new Vector3i(-1, 4, -1), new Guid("9a3f63f4-48b6-4fe0-9f59-9fac3d073750"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            gaugeIncreasers.AddInstruction(new Instruction(new Vector3i(0, 4, -1), new Guid("9a3f63f4-48b6-4fe0-9f59-9fac3d073750"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            gaugeIncreasers.AddInstruction(new Instruction(new Vector3i(0, 4, -2), new Guid("9a3f63f4-48b6-4fe0-9f59-9fac3d073750"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            gaugeIncreasers.AddInstruction(new Instruction(new Vector3i(1, 4, -1), new Guid("9a3f63f4-48b6-4fe0-9f59-9fac3d073750"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            gaugeIncreasers.AddInstruction(new Instruction(new Vector3i(1, 4, 0), new Guid("9a3f63f4-48b6-4fe0-9f59-9fac3d073750"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            gaugeIncreasers.AddInstruction(new Instruction(new Vector3i(2, 4, 0), new Guid("9a3f63f4-48b6-4fe0-9f59-9fac3d073750"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            gaugeIncreasers.AddInstruction(new Instruction(new Vector3i(1, 4, 1), new Guid("9a3f63f4-48b6-4fe0-9f59-9fac3d073750"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            sets.Sets.Add(gaugeIncreasers);

            var packers = new InstructionSet(constructOfInterest, "Set Up the packers!", 
                "Payload compactors and pellet boxes need to be placed on Payload Packers, therefore we will jump straight to placing them. Place twelve " + 
                "Packers around the connectors.");
            // Twelve instructions, three on each side of the connector column at y = 1 to 3. This
            // is the only set that uses ConnectionsOkay and directions other than (0,0,1) and
            // (0,1,0). In each instruction the first vector is the position minus the column
            // position at the same height, for example (0,1,1) minus (0,1,0) gives (0,0,1). This
            // +z side has (-1,0,0) as its second vector.
            packers.AddInstruction(new Instruction(new Vector3i(0, 1, 1), new Guid("19945f75-8353-45e1-938f-a548fa05e05e"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.ConnectionsOkay));
            packers.AddInstruction(new Instruction(new Vector3i(0, 2, 1), new Guid("19945f75-8353-45e1-938f-a548fa05e05e"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.ConnectionsOkay));
            packers.AddInstruction(new Instruction(new Vector3i(0, 3, 1), new Guid("19945f75-8353-45e1-938f-a548fa05e05e"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.ConnectionsOkay));
            // The sides are visited +z, +x, -z, -x, with heights going up, down, up, down. Each
            // side's second vector is the previous side's first vector: here on +x the second
            // vector (0,0,1) is the first vector of +z.
            packers.AddInstruction(new Instruction(new Vector3i(1, 3, 0), new Guid("19945f75-8353-45e1-938f-a548fa05e05e"), new Vector3i(1, 0, 0), new Vector3i(0, 0, 1), RotationCheckType.ConnectionsOkay));
            packers.AddInstruction(new Instruction(new Vector3i(1, 2, 0), new Guid("19945f75-8353-45e1-938f-a548fa05e05e"), new Vector3i(1, 0, 0), new Vector3i(0, 0, 1), RotationCheckType.ConnectionsOkay));
            packers.AddInstruction(new Instruction(new Vector3i(1, 1, 0), new Guid("19945f75-8353-45e1-938f-a548fa05e05e"), new Vector3i(1, 0, 0), new Vector3i(0, 0, 1), RotationCheckType.ConnectionsOkay));
            // The -z side uses first vector (0,0,-1) and second vector (1,0,0), which is the +x
            // side's first vector.
            packers.AddInstruction(new Instruction(new Vector3i(0, 1, -1), new Guid("19945f75-8353-45e1-938f-a548fa05e05e"), new Vector3i(0, 0, -1), new Vector3i(1, 0, 0), RotationCheckType.ConnectionsOkay));
            packers.AddInstruction(new Instruction(new Vector3i(0, 2, -1), new Guid("19945f75-8353-45e1-938f-a548fa05e05e"), new Vector3i(0, 0, -1), new Vector3i(1, 0, 0), RotationCheckType.ConnectionsOkay));
            packers.AddInstruction(new Instruction(new Vector3i(0, 3, -1), new Guid("19945f75-8353-45e1-938f-a548fa05e05e"), new Vector3i(0, 0, -1), new Vector3i(1, 0, 0), RotationCheckType.ConnectionsOkay));
            // The -x side uses first vector (-1,0,0) and second vector (0,0,-1), which is the -z
            // side's first vector. The cycle closes because the +z side's second vector (-1,0,0)
            // equals this side's first vector.
            packers.AddInstruction(new Instruction(new Vector3i(-1, 3, 0), new Guid("19945f75-8353-45e1-938f-a548fa05e05e"), new Vector3i(-1, 0, 0), new Vector3i(0, 0, -1), RotationCheckType.ConnectionsOkay));
            packers.AddInstruction(new Instruction(new Vector3i(-1, 2, 0), new Guid("19945f75-8353-45e1-938f-a548fa05e05e"), new Vector3i(-1, 0, 0), new Vector3i(0, 0, -1), RotationCheckType.ConnectionsOkay));
            packers.AddInstruction(new Instruction(new Vector3i(-1, 1, 0), new Guid("19945f75-8353-45e1-938f-a548fa05e05e"), new Vector3i(-1, 0, 0), new Vector3i(0, 0, -1), RotationCheckType.ConnectionsOkay));
            sets.Sets.Add(packers);

            var compactors = new InstructionSet(constructOfInterest, "Compactors for the Cannon", 
                "Next up we will add Payload Compactors. When connected to Packers they increase the packing capacity of the shell! Let's make good use of that!");
            // (0,y,2) lies one step beyond the +z packer at (0,y,1), for y = 1 to 3.
            compactors.AddInstruction(new Instruction(new Vector3i(0, 1, 2), new Guid("2ae437c8-afe6-4d6d-9562-0423227878b2"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            compactors.AddInstruction(new Instruction(new Vector3i(0, 2, 2), new Guid("2ae437c8-afe6-4d6d-9562-0423227878b2"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            compactors.AddInstruction(new Instruction(new Vector3i(0, 3, 2), new Guid("2ae437c8-afe6-4d6d-9562-0423227878b2"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            // (1,y,1) touches both the +x packer at (1,y,0) and the +z packer at (0,y,1).
            compactors.AddInstruction(new Instruction(new Vector3i(1, 1, 1), new Guid("2ae437c8-afe6-4d6d-9562-0423227878b2"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            compactors.AddInstruction(new Instruction(new Vector3i(1, 2, 1), new Guid("2ae437c8-afe6-4d6d-9562-0423227878b2"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            compactors.AddInstruction(new Instruction(new Vector3i(1, 3, 1), new Guid("2ae437c8-afe6-4d6d-9562-0423227878b2"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            // (-1,y,1) touches both the -x packer at (-1,y,0) and the +z packer at (0,y,1).
            compactors.AddInstruction(new Instruction(new Vector3i(-1, 1, 1), new Guid("2ae437c8-afe6-4d6d-9562-0423227878b2"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            compactors.AddInstruction(new Instruction(new Vector3i(-1, 2, 1), new Guid("2ae437c8-afe6-4d6d-9562-0423227878b2"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            compactors.AddInstruction(new Instruction(new Vector3i(-1, 3, 1), new Guid("2ae437c8-afe6-4d6d-9562-0423227878b2"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            sets.Sets.Add(compactors);

            var hardeners = new InstructionSet(constructOfInterest, "Harden Those Shells!", 
                "Pellets are what give CRAM cannon shells their power. The more pellets packed, the more they affect the shells. Hardener pellets " + 
                "increase the armour piercing value of the shell which is helpful for busting hulls. " + 
                "Let's add some in!");
            // Six positions on the two corners at z = -1, each touching two packers. (-1,y,-1)
            // sits beside (-1,y,0) and (0,y,-1), and (1,y,-1) sits beside (1,y,0) and (0,y,-1).
            // Together with the compactor corners at z = 1, this fills all four corners around the
            // column at y = 1 to 3.
            hardeners.AddInstruction(new Instruction(new Vector3i(-1, 1, -1), new Guid("47c8ddc8-9dca-4363-a39e-95dd28008e30"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            hardeners.AddInstruction(new Instruction(new Vector3i(-1, 2, -1), new Guid("47c8ddc8-9dca-4363-a39e-95dd28008e30"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            hardeners.AddInstruction(new Instruction(new Vector3i(-1, 3, -1), new Guid("47c8ddc8-9dca-4363-a39e-95dd28008e30"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            hardeners.AddInstruction(new Instruction(new Vector3i(1, 1, -1), new Guid("47c8ddc8-9dca-4363-a39e-95dd28008e30"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            hardeners.AddInstruction(new Instruction(new Vector3i(1, 2, -1), new Guid("47c8ddc8-9dca-4363-a39e-95dd28008e30"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            hardeners.AddInstruction(new Instruction(new Vector3i(1, 3, -1), new Guid("47c8ddc8-9dca-4363-a39e-95dd28008e30"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            sets.Sets.Add(hardeners);

            var highExplosives = new InstructionSet(constructOfInterest, "Time for the Boom!", 
                "Explosive pellets infuse the CRAM shell with explosive properties which can make them quite deadly. Let's add " + 
                "some explosive pellets to the shell.");
            // Nine positions two steps out from the column, each touching exactly one packer. For
            // example, (-2,y,0) is beside the -x packer at (-1,y,0).
            highExplosives.AddInstruction(new Instruction(new Vector3i(-2, 1, 0), new Guid("4bd38234-b485-4a94-bc2d-d3fc80d89955"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            highExplosives.AddInstruction(new Instruction(new Vector3i(-2, 2, 0), new Guid("4bd38234-b485-4a94-bc2d-d3fc80d89955"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            highExplosives.AddInstruction(new Instruction(new Vector3i(-2, 3, 0), new Guid("4bd38234-b485-4a94-bc2d-d3fc80d89955"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            // (2,y,0) is beside the +x packer at (1,y,0).
            highExplosives.AddInstruction(new Instruction(new Vector3i(2, 1, 0), new Guid("4bd38234-b485-4a94-bc2d-d3fc80d89955"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            highExplosives.AddInstruction(new Instruction(new Vector3i(2, 2, 0), new Guid("4bd38234-b485-4a94-bc2d-d3fc80d89955"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            highExplosives.AddInstruction(new Instruction(new Vector3i(2, 3, 0), new Guid("4bd38234-b485-4a94-bc2d-d3fc80d89955"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            // This group runs from y = 3 down to 1 at (0,y,-2), beside the -z packers at (0,y,-1).
            // No group is placed on the +z side because (0,y,2) already holds compactor positions.
            highExplosives.AddInstruction(new Instruction(new Vector3i(0, 3, -2), new Guid("4bd38234-b485-4a94-bc2d-d3fc80d89955"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            highExplosives.AddInstruction(new Instruction(new Vector3i(0, 2, -2), new Guid("4bd38234-b485-4a94-bc2d-d3fc80d89955"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            highExplosives.AddInstruction(new Instruction(new Vector3i(0, 1, -2), new Guid("4bd38234-b485-4a94-bc2d-d3fc80d89955"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            sets.Sets.Add(highExplosives);

            var fuseBox = new InstructionSet(constructOfInterest, "Fusing the Shell",
                "The Fusing Box is a vital asset if you wish to have more dynamic shells. They allow features such as penetration depth, intertial, " +
                "and timed properties. After placing the Fusing Box you can press <<Q>> on the box to select your fuse. Fusing is optional.");
            // Placed at (0,5,-1), one level above the ring position (0,4,-1). It is one of only
            // two positions in the tutorial at y = 5.
            fuseBox.AddInstruction(new Instruction(new Vector3i(0, 5, -1), new Guid("ec49b6a2-244f-4cfa-b49e-8dd19213b280"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            sets.Sets.Add(fuseBox);

            var predictor = new InstructionSet(constructOfInterest, "Aim Properly!",
                "The Predictor will show the line that the shell will travel which makes manual aiming much easier. If the AI will be controlling the cannon, " +
                "the Predictor is not required.");
            // The last instruction, at (0,5,0), sits directly on top of the firing piece at
            // (0,4,0) and beside the previous set's position at (0,5,-1).
            predictor.AddInstruction(new Instruction(new Vector3i(0, 5, 0), new Guid("e34ec225-dda1-47fc-b56a-746da1965349"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            sets.Sets.Add(predictor);
            // The returned object is not stored anywhere in this class, so each caller receives
            // its own instance holding all thirteen sets.
            return sets;
        }
    }
}
