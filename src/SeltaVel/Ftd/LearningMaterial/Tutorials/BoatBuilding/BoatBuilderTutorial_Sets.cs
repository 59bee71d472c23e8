/*
 * Builds a fixed, ordered script of block placements for a small boat tutorial, tied to the
 * construct passed in. GetSets creates one BuildInstructor and fills a series of InstructionSets.
 * Each set has a title and explanatory text, except the first, which is untitled. Each placement
 * gives a Vector3i position, an item GUID, two direction vectors and a RotationCheckType. Sets are
 * appended to the instructor's Sets list as soon as each is filled, so list order is exactly the
 * order of the Add calls: untitled base layer, hull, propulsion, pump, wheel, chair, engine, fuel,
 * missiles, ammunition, materials, keel. The construct is never read here; it is only handed to
 * each set's constructor.
 */
using System;
using System.Linq;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials.BoatBuilding
{
    /// <summary>
    /// Static and stateless: nothing is cached, so each call to GetSets builds and returns
    /// brand-new objects. Callers can change the result freely without affecting later calls.
    /// </summary>
    public static class BoatBuilderTutorial_Sets
    {
        /// <summary>
        /// Returns twelve sets holding 96 placements in all (28, 26, 5, 1, 1, 1, 5, 2, 14, 6, 4 and
        /// 3 in list order). Every position and GUID is a literal, so the result depends on
        /// constructOfInterest only through what the InstructionSet constructor does with it.
        /// </summary>
        public static BuildInstructor GetSets(MainConstruct constructOfInterest)
        {
            // Created before any set so that each finished set can be appended right away.
            // Reordering the Sets.Add calls below changes the sequence in which sets appear in the
            // returned list.
            BuildInstructor instructor = new BuildInstructor();

            // The only set built with the two-argument constructor and an empty string, so it
            // carries no separate description text. It becomes Sets[0] and holds the whole y = 0
            // layer.
            InstructionSet blocksInstructions = new InstructionSet(constructOfInterest, "");

            

            // Blocks
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(2, 0, 11), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(-2, 0, 11), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            // The outer columns at x = -3 and x = 3 use two different GUIDs, and their second
            // vectors mirror each other: (-1,0,0) on the left and (1,0,0) on the right. The pairs
            // at z = 3, 7 and 11 follow this pattern.
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(-3, 0, 3), new Guid("d077c2a4-4578-4965-9318-c14bb7ac1bd6"), new Vector3i(0, 0, -1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(3, 0, 3), new Guid("2ee817c1-f2a3-407a-847d-b97ffb844e45"), new Vector3i(0, 0, -1), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(-2, 0, 3), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(2, 0, 3), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(-2, 0, 7), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(2, 0, 7), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(3, 0, 7), new Guid("2ee817c1-f2a3-407a-847d-b97ffb844e45"), new Vector3i(0, 0, -1), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
            // The interior cells at x = -1..1 on rows z = 0, 4 and 8 share one GUID and the
            // vectors (0,0,1),(0,-1,0). The x = ±2 entries on rows 3, 7 and 11 use the opposite
            // first vector, (0,0,-1), with (0,1,0).
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(-1, 0, 4), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(1, 0, 4), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(-1, 0, 8), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(1, 0, 8), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(0, 0, 8), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(1, 0, 0), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(1, 0, 12), new Guid("bdafa446-f615-49cb-94f3-d7652dde6cec"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(-2, 0, 12), new Guid("bdafa446-f615-49cb-94f3-d7652dde6cec"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(2, 0, 12), new Guid("bdafa446-f615-49cb-94f3-d7652dde6cec"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(-3, 0, 11), new Guid("d077c2a4-4578-4965-9318-c14bb7ac1bd6"), new Vector3i(0, 0, -1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(3, 0, 11), new Guid("2ee817c1-f2a3-407a-847d-b97ffb844e45"), new Vector3i(0, 0, -1), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(-3, 0, 7), new Guid("d077c2a4-4578-4965-9318-c14bb7ac1bd6"), new Vector3i(0, 0, -1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(-1, 0, 12), new Guid("bdafa446-f615-49cb-94f3-d7652dde6cec"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(-1, 0, 0), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(0, 0, 0), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(0, 0, 4), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            // The right and left z = 12 corners use two GUIDs found nowhere else in the file, but
            // share the vectors of the row beside them.
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(3, 0, 12), new Guid("6448ddc8-a3df-465f-b819-52f1cf347983"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(-3, 0, 12), new Guid("1ae7e9fe-c0c4-4bb4-a0d6-28e21789a66c"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            blocksInstructions.AddInstruction(new Instruction(new Vector3i(0, 0, 12), new Guid("bdafa446-f615-49cb-94f3-d7652dde6cec"), new Vector3i(0, 0, 1), new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
            // Appended as Sets[0], ahead of every titled step.
            instructor.Sets.Add(blocksInstructions);



            // Hull placements occupy y = 1 and y = 2 only, directly above the base layer. The set
            // holds 26 entries: 12 wall entries, 10 row entries and 4 corner entries.
            InstructionSet hull = new InstructionSet(constructOfInterest, "The Hull", "Let's start by building up a water tight hull. We'll construct the sides, front and rear with some beamed wooden blocks, then add some corners to the front to help shape the boat.");

            // Sides and rear

            hull.AddInstruction(new Instruction(new Vector3i(-3, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(-3, 1, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(-3, 1, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(-3, 2, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(-3, 2, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(-3, 2, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));

            // The right wall at x = 3 repeats the left wall's six positions with x negated, using
            // the same GUID and the same two vectors.
            hull.AddInstruction(new Instruction(new Vector3i(3, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(3, 1, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(3, 1, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(3, 2, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(3, 2, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(3, 2, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));


            // Front Corners
            hull.AddInstruction(new Instruction(new Vector3i(2, 1, 12), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 1, 0), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(1, 1, 12), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 1, 0), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(0, 1, 12), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 1, 0), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(-1, 1, 12), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 1, 0), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(-2, 1, 12), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 1, 0), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));

            // Row at z = 0, y = 1, using the same GUID and first vector as the z = 12 row. The
            // second vector is (-1,0,0) here, and x walks upward from -2 to 2.
            hull.AddInstruction(new Instruction(new Vector3i(-2, 1, 0), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 1, 0), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(-1, 1, 0), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 1, 0), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(0, 1, 0), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 1, 0), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(1, 1, 0), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 1, 0), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(2, 1, 0), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 1, 0), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));

            // Closes the z = 12 corners at x = ±3 for both y = 1 and y = 2. These use the GUID of
            // the base layer's z = 12 row, with second vector (1,0,0) on the right and (-1,0,0) on
            // the left.
            hull.AddInstruction(new Instruction(new Vector3i(3, 1, 12), new Guid("bdafa446-f615-49cb-94f3-d7652dde6cec"), new Vector3i(0, 0, 1), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(3, 2, 12), new Guid("bdafa446-f615-49cb-94f3-d7652dde6cec"), new Vector3i(0, 0, 1), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));

            hull.AddInstruction(new Instruction(new Vector3i(-3, 2, 12), new Guid("bdafa446-f615-49cb-94f3-d7652dde6cec"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            hull.AddInstruction(new Instruction(new Vector3i(-3, 1, 12), new Guid("bdafa446-f615-49cb-94f3-d7652dde6cec"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));

            // Sets[1].
            instructor.Sets.Add(hull);


            // Everything in this set sits at z = -1, one cell behind the base layer's rear row at
            // z = 0, and at y = 0.
            InstructionSet propsAndRudder = new InstructionSet(constructOfInterest, "Propellers and rudder", "Now we will place propellers and rudder onto the hull for propulsion.");

            // Propellers
            propsAndRudder.AddInstruction(new Instruction(new Vector3i(-2, 0, -1), new Guid("3a59c6f8-59dc-4a12-8fd3-c509a9d84906"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            propsAndRudder.AddInstruction(new Instruction(new Vector3i(-1, 0, -1), new Guid("3a59c6f8-59dc-4a12-8fd3-c509a9d84906"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            propsAndRudder.AddInstruction(new Instruction(new Vector3i(1, 0, -1), new Guid("3a59c6f8-59dc-4a12-8fd3-c509a9d84906"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            propsAndRudder.AddInstruction(new Instruction(new Vector3i(2, 0, -1), new Guid("3a59c6f8-59dc-4a12-8fd3-c509a9d84906"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            
            // Rudder
            propsAndRudder.AddInstruction(new Instruction(new Vector3i(0, 0, -1), new Guid("2078227e-d38c-4f58-abd0-6f4878806a9f"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));

            // Sets[2].
            instructor.Sets.Add(propsAndRudder);

            // A single-entry set, placed on the centre line above the base layer.
            InstructionSet pump = new InstructionSet(constructOfInterest, "The Air Pump", "We can make the hull water tight by placing an air pump. This will help keep the boat floating higher. When constructing larger hulls you may use many of these in compartments of the hull.");
            // This is the only placement in the file that uses RotationCheckType.Off. Outside the
            // engine set, every other placement uses Uncalculated.
            pump.AddInstruction(new Instruction(new Vector3i(0, 1, 6), new Guid("8331c71c-5725-472d-ad2e-65e4110982b7"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Off));
            instructor.Sets.Add(pump);

            // A single placement at (0,1,10), near the front of the hull interior, which spans z =
            // 1..11 at y = 1.
            InstructionSet shipsWheel = new InstructionSet(constructOfInterest, "Time to take control!", "With the basic boat parts constructed we will place a ship's wheel so that we can control the ship with our avatar.");
            shipsWheel.AddInstruction(new Instruction(new Vector3i(0, 1, 10), new Guid("936f57b0-0376-411e-a9c2-776681111efc"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));

            instructor.Sets.Add(shipsWheel);

            InstructionSet shipsChair = new InstructionSet(constructOfInterest, "Don't forget the chair!", "It's good to have a chair available close to the ship's wheel so that you will not be thrown around while in combat. You can press 'Q' on a chair to sit your avatar in that chair.");
            // Placed at (0,1,8), two cells behind the wheel along z. Both use the vectors
            // (0,0,1),(0,1,0).
            shipsChair.AddInstruction(new Instruction(new Vector3i(0, 1, 8), new Guid("2e715d3f-349f-41e1-bd89-7f685939d5aa"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));

            instructor.Sets.Add(shipsChair);

            // The only set that mixes ForwardAndUp, Up and Forward check types. Its five parts
            // cluster around (0,1,4), which sits just behind the pump at (0,1,6).
            InstructionSet engine = new InstructionSet(constructOfInterest, "A Basic Engine", "Now we will build a simple engine to power the propellers. We will go over engines in much more depth in future tutorials.");
            // Sits at (0,1,5), one cell in front of the central engine entry along z. It uses
            // ForwardAndUp with vectors (0,0,-1),(0,1,0).
            engine.AddInstruction(new Instruction(new Vector3i(0, 1, 5), new Guid("4c24445d-a29b-446e-b03f-29e570e9d47d"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.ForwardAndUp));
            // Central entry at (0,1,4). Its first vector points down, (0,-1,0), with (0,0,-1) as
            // the second vector, and it is checked with Up only.
            engine.AddInstruction(new Instruction(new Vector3i(0, 1, 4), new Guid("515ee20d-20d8-4195-bea5-213e6f1fd929"), new Vector3i(0, -1, 0), new Vector3i(0, 0, -1), RotationCheckType.Up));
            // The two entries at x = 1 and x = -1 mirror each other across the centre line but
            // keep identical vectors and check type.
            engine.AddInstruction(new Instruction(new Vector3i(1, 1, 4), new Guid("043e9b00-4a2f-41b8-bf2f-4aaa4442f138"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.ForwardAndUp));
            engine.AddInstruction(new Instruction(new Vector3i(-1, 1, 4), new Guid("043e9b00-4a2f-41b8-bf2f-4aaa4442f138"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.ForwardAndUp));

            // Stacked directly above the central entry at (0,2,4). It is the only engine part
            // checked with Forward alone.
            engine.AddInstruction(new Instruction(new Vector3i(0, 2, 4), new Guid("ac5dda48-2bbf-453b-a4d5-517ae78499a1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, 1), RotationCheckType.Forward));
            instructor.Sets.Add(engine);

            // Two entries that finish the y = 1 row at z = 4: fuel at x = ±2 and the engine parts
            // at x = -1..1.
            InstructionSet fuel = new InstructionSet(constructOfInterest, "Don't Forget the Fuel!", "What good is a fuel engine without fuel? Let's place a few fuel tanks to supplement the fuel engine.");
            // The fuel entries at (2,1,4) and (-2,1,4) share one GUID and use Uncalculated, unlike
            // the engine parts beside them.
            fuel.AddInstruction(new Instruction(new Vector3i(2, 1, 4), new Guid("79015536-c137-4c87-a337-99dcf3deff81"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            fuel.AddInstruction(new Instruction(new Vector3i(-2, 1, 4), new Guid("79015536-c137-4c87-a337-99dcf3deff81"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            instructor.Sets.Add(fuel);

            // Holds fourteen placements in the z = 1..2 band near the stern. It is the only set
            // that reaches above y = 2, going up to y = 5.
            InstructionSet missileBattery = new InstructionSet(constructOfInterest, "The Missile Battery", "It's time to add weapons! We will build a missile system to provide some armaments for this boat. Missiles are compact and can fit on small designs so they are excellent here. We will go over missiles in more depth in a future tutorial.");
            //Back bit
            missileBattery.AddInstruction(new Instruction(new Vector3i(0, 1, 2), new Guid("310a7a9a-8d4e-4365-a877-1a8e2bac2a81"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            missileBattery.AddInstruction(new Instruction(new Vector3i(0, 1, 1), new Guid("154e5001-729c-4a9f-983b-342d3092a0f3"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            // The side entries at (±1,1,1) share a GUID. Their first vector points up, (0,1,0),
            // with (0,0,-1) as the second vector.
            missileBattery.AddInstruction(new Instruction(new Vector3i(1, 1, 1), new Guid("bfb82ee6-345a-44a4-84e1-d6706cc8b29d"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
            missileBattery.AddInstruction(new Instruction(new Vector3i(-1, 1, 1), new Guid("bfb82ee6-345a-44a4-84e1-d6706cc8b29d"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
            // Two columns of four at x = -1 and x = 1 cover y = 2..5 at z = 1, stacked directly
            // above the (±1,1,1) entries. All eight share one GUID and the vectors
            // (0,1,0),(0,0,1).
            missileBattery.AddInstruction(new Instruction(new Vector3i(-1, 2, 1), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, 1), RotationCheckType.Uncalculated));
            missileBattery.AddInstruction(new Instruction(new Vector3i(-1, 3, 1), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, 1), RotationCheckType.Uncalculated));
            missileBattery.AddInstruction(new Instruction(new Vector3i(-1, 4, 1), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, 1), RotationCheckType.Uncalculated));
            missileBattery.AddInstruction(new Instruction(new Vector3i(-1, 5, 1), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, 1), RotationCheckType.Uncalculated));
            missileBattery.AddInstruction(new Instruction(new Vector3i(1, 2, 1), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, 1), RotationCheckType.Uncalculated));
            missileBattery.AddInstruction(new Instruction(new Vector3i(1, 3, 1), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, 1), RotationCheckType.Uncalculated));
            missileBattery.AddInstruction(new Instruction(new Vector3i(1, 4, 1), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, 1), RotationCheckType.Uncalculated));
            missileBattery.AddInstruction(new Instruction(new Vector3i(1, 5, 1), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, 1), RotationCheckType.Uncalculated));
            // The entries at (1,1,2) and (-1,1,2) each use a GUID of their own, unlike the
            // mirrored pairs elsewhere in this set.
            missileBattery.AddInstruction(new Instruction(new Vector3i(1, 1, 2), new Guid("d30acc39-3742-47bd-82de-f5e1b9af565d"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            missileBattery.AddInstruction(new Instruction(new Vector3i(-1, 1, 2), new Guid("4aa8cfcb-7aeb-430b-9726-f8bb8d8f4124"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            // Sets[8].
            instructor.Sets.Add(missileBattery);


            // Six placements in two mirrored columns at x = ±2, z = 1..3, y = 1, directly outside
            // the missile battery's x = ±1 entries.
            InstructionSet ammoBarrels = new InstructionSet(constructOfInterest, "Ammunition", "Now we will place some ammo barrels for the missiles to reload from.");
            // Ammo Barrels
            ammoBarrels.AddInstruction(new Instruction(new Vector3i(2, 1, 3), new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            ammoBarrels.AddInstruction(new Instruction(new Vector3i(2, 1, 2), new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            ammoBarrels.AddInstruction(new Instruction(new Vector3i(2, 1, 1), new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            ammoBarrels.AddInstruction(new Instruction(new Vector3i(-2, 1, 3), new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            ammoBarrels.AddInstruction(new Instruction(new Vector3i(-2, 1, 2), new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            ammoBarrels.AddInstruction(new Instruction(new Vector3i(-2, 1, 1), new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            instructor.Sets.Add(ammoBarrels);

            // Four placements at x = ±2, z = 7..8, y = 1. They sit beside the chair at z = 8 and
            // just behind the wheel's z = 10.
            InstructionSet materials = new InstructionSet(constructOfInterest, "Onboard Materials", "Let's place a few material storage boxes. Materials can also be used by the avatar to repair the boat should it get damaged.");
            // Materials
            materials.AddInstruction(new Instruction(new Vector3i(2, 1, 8), new Guid("8746f5b3-e2a6-4067-95bc-9da3900690f8"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            materials.AddInstruction(new Instruction(new Vector3i(2, 1, 7), new Guid("8746f5b3-e2a6-4067-95bc-9da3900690f8"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            materials.AddInstruction(new Instruction(new Vector3i(-2, 1, 8), new Guid("8746f5b3-e2a6-4067-95bc-9da3900690f8"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            materials.AddInstruction(new Instruction(new Vector3i(-2, 1, 7), new Guid("8746f5b3-e2a6-4067-95bc-9da3900690f8"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            // Sets[10].
            instructor.Sets.Add(materials);


            // The only set placed below the base layer. All entries lie on the centre line x = 0.
            InstructionSet keel = new InstructionSet(constructOfInterest, "Adding a Keel", "Our current boat is quite light and may not move in the water very well. The best way to sink the boat down without adding much weight is to use a keel. The deeper the keel the less weight you need to bring the boat's center of mass down. For this boat we'll be using two small metal beams and a lead beam.");
            //Keel
            keel.AddInstruction(new Instruction(new Vector3i(0, -1, 5), new Guid("2a22f176-01c2-42f2-a7d2-2c7054504aa9"), new Vector3i(0, -1, 0), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            keel.AddInstruction(new Instruction(new Vector3i(0, -1, 6), new Guid("2a22f176-01c2-42f2-a7d2-2c7054504aa9"), new Vector3i(0, -1, 0), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
            // The third entry uses a different GUID at (0,-3,5), two cells further down than the
            // first keel entry, with the vectors (0,0,1),(0,1,0).
            keel.AddInstruction(new Instruction(new Vector3i(0, -3, 5), new Guid("f5d2db25-114e-473a-8313-96831ccd011e"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
            // Sets[11], the last set.
            instructor.Sets.Add(keel);


            



            // Returns the instructor with Sets holding twelve sets in construction order, where
            // the untitled base layer is Sets[0] and the keel is Sets[11].
            return instructor;
        }

    }
}
