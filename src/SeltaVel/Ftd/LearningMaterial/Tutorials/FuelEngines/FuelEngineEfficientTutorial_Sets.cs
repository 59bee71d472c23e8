/*
 * Builds a fourteen-step placement guide for a fuel engine on the given construct. GetSet creates
 * one BuildInstructor, fills fourteen InstructionSets one after another and appends each to its
 * Sets collection before returning it. Every instruction pairs a grid position with a Guid and two
 * axis-aligned unit vectors, and the instructions of four of the sets also take a
 * RotationCheckType. The first set has an empty title, no description and 105 placements spread
 * over x from -5 to 5, y from 0 to 2 and z from 0 to 13. The other thirteen sets each carry a
 * title and prose and hold one to seven placements. From Set3 on, each placement shares a face
 * with a cell placed in an earlier or the same step, growing outward from a single cell at
 * (0,1,10).
 */
using SeltaVel.Core.Types;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;
using System;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials.FuelEngines
{
    /// <summary>
    /// Declares no fields, so nothing carries over between calls to GetSet: each call allocates its
    /// own BuildInstructor, InstructionSets and Instructions.
    /// </summary>
    public static class FuelEngineEfficientTutorial_Sets {

        /// <summary>
        /// Returns a newly allocated BuildInstructor whose Sets receives fourteen InstructionSets,
        /// in the order the Add calls below run. constructOfInterest is not checked here; the same
        /// reference goes unchanged into all fourteen InstructionSet constructors, so whatever they
        /// do with a null happens once per set. Nothing is cached, so every call parses every Guid
        /// literal again and rebuilds all 155 Instruction objects.
        /// </summary>
        public static BuildInstructor GetSet(MainConstruct constructOfInterest)
        {
            // Only Sets is touched after construction: fourteen entries are appended to whatever
            // the BuildInstructor constructor starts it with, and the object is returned as is.
            BuildInstructor Instructions = new BuildInstructor();

            // Built with the two-argument constructor, so this set's title is the empty string
            // and, unlike every later set, no description text is passed. Set2 to Set14 only use x
            // from -2 to 2, y from 1 to 3 and z from 5 to 10. Every Set1 entry with x in that
            // range and y of 1 or 2 has z of 0, 1, 12 or 13, so no Set1 position coincides with a
            // position from a later step.
            var Set1 = new InstructionSet(constructOfInterest, "");
            // Arguments are a grid position, a Guid parsed from its literal, and two vectors that
            // each lie along a single axis. In Set1 the second vector is (0,1,0) in all but five
            // entries. new Guid(string) parses at run time, so a mistyped literal still compiles
            // but throws FormatException when GetSet runs, which stops the whole build rather than
            // dropping one placement.
            Set1.AddInstruction(new Instruction(new Vector3i(0, 0, 0), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 2, 9), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-4, 0, 7), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            // (5,0,12), the fourth entry, has its partner (-5,0,12) far down the list as the 52nd.
            // Set1 entries are not grouped by position or Guid, so when editing one side, search
            // for the negated-x coordinate to find its partner.
            Set1.AddInstruction(new Instruction(new Vector3i(5, 0, 12), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(1, 0, 2), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 0, 11), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(3, 0, 6), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(1, 2, 13), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(0, 2, 13), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(3, 0, 1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(2, 0, 6), new Guid("8f9dbf41-6c2d-4e7b-855d-b2432c6942a2"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(3, 1, 1), new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(2, 1, 1), new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            // One of four Set1 entries whose second vector is (0,-1,0): (4,0,0), (4,1,0), (-4,0,0)
            // and (-4,1,0). The x=4 pair uses first vector (-1,0,0) and the x=-4 pair uses
            // (1,0,0), so each cell on one side has a partner at negated x with the x component of
            // its first vector negated as well.
            Set1.AddInstruction(new Instruction(new Vector3i(4, 0, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(-1, 0, 0), new Vector3i(0, -1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 1, 12), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 1, 11), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 1, 7), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(3, 0, 8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-4, 0, 6), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 2, 9), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 1, 3), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 2, 8), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(2, 0, 1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(3, 0, 4), new Guid("649f2aec-6f59-4157-ac01-0122ce2e6dad"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(0, 2, 12), new Guid("2e715d3f-349f-41e1-bd89-7f685939d5aa"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(1, 0, 3), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(4, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(-1, 0, 0), new Vector3i(0, -1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(4, 0, 2), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            // The only Set1 entry whose first vector is (0,1,0) and second is (1,0,0). It lies on
            // x=0, so it has no partner at negated x, unlike the x=±4 and x=±5 entries.
            Set1.AddInstruction(new Instruction(new Vector3i(0, 0, 13), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 1, 0), new Vector3i(1, 0, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(4, 0, 13), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 0, 3), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(2, 0, 5), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 2, 7), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 2, 6), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(4, 0, 11), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(4, 0, 7), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(4, 0, 6), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(0, 0, 1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 0, 7), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 2, 5), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0)));
            // (-4,1,1) here and (4,1,1) two entries later share a Guid and differ only in the sign
            // of x and of the first vector's x component, (-1,0,0) against (1,0,0). (4,1,12) and
            // (-4,1,12) follow the same pairing.
            Set1.AddInstruction(new Instruction(new Vector3i(-4, 1, 1), new Guid("79015536-c137-4c87-a337-99dcf3deff81"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(4, 1, 12), new Guid("79015536-c137-4c87-a337-99dcf3deff81"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(4, 1, 1), new Guid("79015536-c137-4c87-a337-99dcf3deff81"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 2, 4), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(4, 1, 13), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-4, 0, 1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-4, 0, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(1, 0, 0), new Vector3i(0, -1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 2, 10), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-4, 0, 11), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 2, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-4, 0, 2), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            // Partner of (5,0,12). When the first vector lies along z, as (0,0,1) does here, the
            // partner at negated x keeps it unchanged, because negating an x component of zero
            // changes nothing. The same holds for (5,2,10) and (-5,2,10).
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 0, 12), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 0, 11), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 0, 7), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-4, 1, 12), new Guid("79015536-c137-4c87-a337-99dcf3deff81"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-4, 1, 13), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(0, 0, 11), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 1, 7), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 2, 5), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 2, 4), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(1, 0, 10), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-1, 2, 13), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 0, 3), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-4, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(4, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(0, 0, 10), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-1, 1, 1), new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-1, 0, 11), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-1, 0, 10), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-1, 0, 3), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-4, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(1, 0, 0), new Vector3i(0, -1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 1, 12), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-1, 2, 0), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(0, 0, 3), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(0, 0, 2), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(4, 0, 1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(0, 1, 12), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-3, 0, 8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(0, 0, 12), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 2, 6), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 2, 10), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-1, 0, 2), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-2, 0, 1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(2, 0, 8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-3, 0, 1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-3, 0, 6), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(0, 1, 1), new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(1, 0, 1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(1, 2, 0), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(1, 1, 1), new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(1, 0, 11), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-3, 1, 1), new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-4, 0, 13), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 2, 8), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 2, 7), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-2, 1, 1), new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-2, 0, 8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-2, 0, 6), new Guid("8f9dbf41-6c2d-4e7b-855d-b2432c6942a2"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-2, 0, 5), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(0, 2, 0), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(5, 2, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 1, 11), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-1, 0, 1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-3, 0, 4), new Guid("649f2aec-6f59-4157-ac01-0122ce2e6dad"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set1.AddInstruction(new Instruction(new Vector3i(-5, 1, 3), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));

            // Set1 is appended before any titled step, so it is the first entry of Sets. Each
            // later set is appended right after it is filled, which keeps Sets in Set1-to-Set14
            // order.
            Instructions.Sets.Add(Set1);


            // Single placement at (0,1,10). The later coordinates are laid out around this cell:
            // Set3 continues at x=0, y=1 from z=9 downward, and Set7 puts its two entries beside
            // it at x=±1 on the same y and z.
            var Set2 = new InstructionSet(constructOfInterest, "All Things Begin Here.", "Just like the previous engine tutorial we will start with the Fuel Engine Generator block since it is the most important piece. Without it the engine will not function!");
            Set2.AddInstruction(new Instruction(new Vector3i(0, 1, 10), new Guid("4c24445d-a29b-446e-b03f-29e570e9d47d"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Instructions.Sets.Add(Set2);

            var Set3 = new InstructionSet(constructOfInterest, "Add the Crank Shaft.", "Next we will add the crank shaft just like before. Remember that a crank shaft can be as long as you'd like but for this engine we will keep it short and simple.");
            // The three entries share one Guid and identical vectors and step z from 9 down to 7,
            // directly behind the Set2 cell at z=10. Later sets use literal coordinates rather
            // than values derived from this run. Lengthening or shortening the run therefore
            // leaves every later position where it is, and each one would have to be edited by
            // hand.
            Set3.AddInstruction(new Instruction(new Vector3i(0, 1, 9), new Guid("01a87958-93cf-4efa-857f-10913b0573d9"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set3.AddInstruction(new Instruction(new Vector3i(0, 1, 8), new Guid("01a87958-93cf-4efa-857f-10913b0573d9"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set3.AddInstruction(new Instruction(new Vector3i(0, 1, 7), new Guid("01a87958-93cf-4efa-857f-10913b0573d9"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));

            Instructions.Sets.Add(Set3);

            var Set4 = new InstructionSet(constructOfInterest, "Attach the Cylinders.", "Next we will add the cylinders but this time we will be adding a couple more than before.");
            // Two cylinders on each of three faces of the run: x=1 and x=-1 at y=1, and x=0 at
            // y=2. Each pair sits at z=9 and z=7, leaving z=8 free. The second vector equals the
            // offset from the run cell at the same z: (1,1,9) minus (0,1,9) is (1,0,0), its second
            // vector, and (0,2,7) minus (0,1,7) gives (0,1,0).
            Set4.AddInstruction(new Instruction(new Vector3i(1, 1, 9), new Guid("515ee20d-20d8-4195-bea5-213e6f1fd929"), new Vector3i(0, 0, -1), new Vector3i(1, 0, 0)));
            Set4.AddInstruction(new Instruction(new Vector3i(1, 1, 7), new Guid("515ee20d-20d8-4195-bea5-213e6f1fd929"), new Vector3i(0, 0, -1), new Vector3i(1, 0, 0)));
            Set4.AddInstruction(new Instruction(new Vector3i(-1, 1, 9), new Guid("515ee20d-20d8-4195-bea5-213e6f1fd929"), new Vector3i(0, 0, -1), new Vector3i(-1, 0, 0)));
            Set4.AddInstruction(new Instruction(new Vector3i(-1, 1, 7), new Guid("515ee20d-20d8-4195-bea5-213e6f1fd929"), new Vector3i(0, 0, -1), new Vector3i(-1, 0, 0)));
            Set4.AddInstruction(new Instruction(new Vector3i(0, 2, 9), new Guid("515ee20d-20d8-4195-bea5-213e6f1fd929"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set4.AddInstruction(new Instruction(new Vector3i(0, 2, 7), new Guid("515ee20d-20d8-4195-bea5-213e6f1fd929"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));

            Instructions.Sets.Add(Set4);

            var Set5 = new InstructionSet(constructOfInterest, "Time for Carburettors!", "It's now time for the carburettors. They provide 125 power to attached cylinders which makes them less power-dense than injectors but they can also attach to more cylinders at once which can make them just as strong as injector engines when built right!");
            // The seven cells lie between cylinders. (1,2,9) touches the cylinders at (1,1,9) and
            // (0,2,9); (1,1,8) sits between (1,1,9) and (1,1,7); (0,2,8) sits between (0,2,9) and
            // (0,2,7). All seven share one Guid and the same vectors, so the two sides differ only
            // in the sign of x.
            Set5.AddInstruction(new Instruction(new Vector3i(1, 2, 9), new Guid("043e9b00-4a2f-41b8-bf2f-4aaa4442f138"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set5.AddInstruction(new Instruction(new Vector3i(1, 1, 8), new Guid("043e9b00-4a2f-41b8-bf2f-4aaa4442f138"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set5.AddInstruction(new Instruction(new Vector3i(1, 2, 7), new Guid("043e9b00-4a2f-41b8-bf2f-4aaa4442f138"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set5.AddInstruction(new Instruction(new Vector3i(-1, 2, 9), new Guid("043e9b00-4a2f-41b8-bf2f-4aaa4442f138"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set5.AddInstruction(new Instruction(new Vector3i(-1, 1, 8), new Guid("043e9b00-4a2f-41b8-bf2f-4aaa4442f138"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set5.AddInstruction(new Instruction(new Vector3i(-1, 2, 7), new Guid("043e9b00-4a2f-41b8-bf2f-4aaa4442f138"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            // The only x=0 entry in this set. It fills the z=8 cell of the upper row, which Set4
            // left empty between (0,2,9) and (0,2,7).
            Set5.AddInstruction(new Instruction(new Vector3i(0, 2, 8), new Guid("043e9b00-4a2f-41b8-bf2f-4aaa4442f138"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));

            Instructions.Sets.Add(Set5);

            var Set6 = new InstructionSet(constructOfInterest, "Adding Superchargers", "Next up will be adding the superchargers. These blocks connect to carburettors and improve material efficiency when the engine is running at low RPMs. They can benefit multiple carburettors at once so place them between carburettors when possible.");
            // Each position is the Set5 position one cell higher, listed in the same order:
            // (1,2,9) becomes (1,3,9), (1,1,8) becomes (1,2,8) and (0,2,8) becomes (0,3,8). The
            // cell (1,2,8) touches four Set5 entries, (1,1,8) below it and (1,2,9), (1,2,7) and
            // (0,2,8) beside it.
            Set6.AddInstruction(new Instruction(new Vector3i(1, 3, 9), new Guid("47da23fc-17bb-4a66-9c6d-fb66fddb3be6"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set6.AddInstruction(new Instruction(new Vector3i(1, 2, 8), new Guid("47da23fc-17bb-4a66-9c6d-fb66fddb3be6"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set6.AddInstruction(new Instruction(new Vector3i(1, 3, 7), new Guid("47da23fc-17bb-4a66-9c6d-fb66fddb3be6"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set6.AddInstruction(new Instruction(new Vector3i(-1, 3, 9), new Guid("47da23fc-17bb-4a66-9c6d-fb66fddb3be6"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set6.AddInstruction(new Instruction(new Vector3i(-1, 2, 8), new Guid("47da23fc-17bb-4a66-9c6d-fb66fddb3be6"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set6.AddInstruction(new Instruction(new Vector3i(-1, 3, 7), new Guid("47da23fc-17bb-4a66-9c6d-fb66fddb3be6"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set6.AddInstruction(new Instruction(new Vector3i(0, 3, 8), new Guid("47da23fc-17bb-4a66-9c6d-fb66fddb3be6"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));

            Instructions.Sets.Add(Set6);

            var Set7 = new InstructionSet(constructOfInterest, "Time for Turbochargers!", "Turbochargers can be tough to place but are vital for any material-efficient engine running at high RPMs. Connect the main block to the cylinder and the top part to a carburettor. The info for the turbocharger will tell you if it's connected properly.");
            // The two entries flank the Set2 cell at z=10, and each also touches the cylinder one
            // step back at (±1,1,9). The x=1 and x=-1 entries use different Guids with identical
            // vectors, so the two sides are told apart by Guid, not by a flipped vector.
            Set7.AddInstruction(new Instruction(new Vector3i(1, 1, 10), new Guid("91cca4a9-a40f-43eb-9ba5-34c738b03d1f"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Set7.AddInstruction(new Instruction(new Vector3i(-1, 1, 10), new Guid("6209370e-abeb-4ec1-b523-dc21ea33fe0c"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0)));
            Instructions.Sets.Add(Set7);

            var Set8 = new InstructionSet(constructOfInterest, "Turbochargers (Continued)", "There are left and right variants of the turbocharger. If you have mirror mode on it will properly place the proper turbocharger on the opposite side. Since we have to rotate the turbocharger around we must use the other variant for this step despite on the same side.");
            // This pair sits at z=6, just past the cylinders at (±1,1,7), with first vector
            // (0,0,1) instead of Set7's (0,0,-1). The Guids are swapped relative to Set7: the one
            // Set7 places at x=-1 goes to x=1 here, and the other way round.
            Set8.AddInstruction(new Instruction(new Vector3i(1, 1, 6), new Guid("6209370e-abeb-4ec1-b523-dc21ea33fe0c"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Set8.AddInstruction(new Instruction(new Vector3i(-1, 1, 6), new Guid("91cca4a9-a40f-43eb-9ba5-34c738b03d1f"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0)));
            Instructions.Sets.Add(Set8);

            var Set9 = new InstructionSet(constructOfInterest, "Build the Exhaust Pipes.", "With the main pieces added to the engine, let's add the exhausts and connect them. To start off, place the corner pipes in the locations requested. We'll also place corner pipes on the upper cylinders for extra cooling.");
            // Set9 to Set12 are the only sets whose instructions pass
            // RotationCheckType.ConnectionsOkay. Every other instruction uses the four-argument
            // constructor and gets whatever check that overload applies. (2,1,10) and (-2,1,10)
            // sit one cell outward from the Set7 entries, and their second vectors (1,0,0) and
            // (-1,0,0) point away from x=0.
            Set9.AddInstruction(new Instruction(new Vector3i(2, 1, 10), new Guid("d5016f16-6431-4e8f-b0cc-5f0f400b151a"), new Vector3i(0, 0, -1), new Vector3i(1, 0, 0), RotationCheckType.ConnectionsOkay));
            Set9.AddInstruction(new Instruction(new Vector3i(-2, 1, 10), new Guid("d5016f16-6431-4e8f-b0cc-5f0f400b151a"), new Vector3i(0, 0, -1), new Vector3i(-1, 0, 0), RotationCheckType.ConnectionsOkay));
            // These two cap the ends of the upper row: (0,2,6) lies past (0,2,7), and (0,2,10)
            // lies past (0,2,9) and above the Set2 cell. Their second vectors, (0,0,-1) and
            // (0,0,1), point away from z=8, the middle of that row, and both use first vector
            // (0,1,0).
            Set9.AddInstruction(new Instruction(new Vector3i(0, 2, 6), new Guid("d5016f16-6431-4e8f-b0cc-5f0f400b151a"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.ConnectionsOkay));
            Set9.AddInstruction(new Instruction(new Vector3i(0, 2, 10), new Guid("d5016f16-6431-4e8f-b0cc-5f0f400b151a"), new Vector3i(0, 1, 0), new Vector3i(0, 0, 1), RotationCheckType.ConnectionsOkay));
            Instructions.Sets.Add(Set9);

            var Set10 = new InstructionSet(constructOfInterest, "Connecting the Pipes", "We will now add in the junction pipes to connect the pipes on the lower part of the engine. The layout will appear unusual but we will be looking to add inline turbochargers to the system. The gap in the junction pipes will be addressed in the next step.");
            // These entries fill the x=±2, y=1 line at z 9, 7 and 6, leaving z=8 empty for Set11.
            // With the same Guid, the x=2 entries use first vector (0,0,-1) and the x=-2 entries
            // use (0,0,1), so the sides differ in more than the sign of x. The second vectors
            // again point away from x=0.
            Set10.AddInstruction(new Instruction(new Vector3i(2, 1, 9), new Guid("e0f9e669-4748-4cde-be95-58e47e094253"), new Vector3i(0, 0, -1), new Vector3i(1, 0, 0), RotationCheckType.ConnectionsOkay));
            Set10.AddInstruction(new Instruction(new Vector3i(2, 1, 7), new Guid("e0f9e669-4748-4cde-be95-58e47e094253"), new Vector3i(0, 0, -1), new Vector3i(1, 0, 0), RotationCheckType.ConnectionsOkay));
            Set10.AddInstruction(new Instruction(new Vector3i(2, 1, 6), new Guid("e0f9e669-4748-4cde-be95-58e47e094253"), new Vector3i(0, 0, -1), new Vector3i(1, 0, 0), RotationCheckType.ConnectionsOkay));
            Set10.AddInstruction(new Instruction(new Vector3i(-2, 1, 9), new Guid("e0f9e669-4748-4cde-be95-58e47e094253"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.ConnectionsOkay));
            Set10.AddInstruction(new Instruction(new Vector3i(-2, 1, 7), new Guid("e0f9e669-4748-4cde-be95-58e47e094253"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.ConnectionsOkay));
            Set10.AddInstruction(new Instruction(new Vector3i(-2, 1, 6), new Guid("e0f9e669-4748-4cde-be95-58e47e094253"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.ConnectionsOkay));
            Instructions.Sets.Add(Set10);

            var Set11 = new InstructionSet(constructOfInterest, "Connecting the Pipes (Continued)", "Now we will add a couple of straight pipes to connect the disconnected junction pipes to the exhaust line.");
            // Filling (±2,1,8), the gap Set10 left, completes the y=1 line on each side, occupied
            // from z=6 through z=10 after this step.
            Set11.AddInstruction(new Instruction(new Vector3i(2, 1, 8), new Guid("a160804b-15cc-46e2-8ffb-401c2aa01de6"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.ConnectionsOkay));
            Set11.AddInstruction(new Instruction(new Vector3i(-2, 1, 8), new Guid("a160804b-15cc-46e2-8ffb-401c2aa01de6"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.ConnectionsOkay));
            Instructions.Sets.Add(Set11);

            var Set12 = new InstructionSet(constructOfInterest, "Curve the Exhaust Lines", "Now we will add more corner pipes to curve the exhaust lines in preparation for inline turbochargers.");
            // Each side gets two cells at z=5: one just past the line's z=6 end at y=1, and one
            // above it at y=2, so the line turns from the z direction to y. The vectors swap
            // between the two cells, (0,1,0),(0,0,-1) below and (0,0,1),(0,1,0) above, and x=2 and
            // x=-2 use identical vectors.
            Set12.AddInstruction(new Instruction(new Vector3i(2, 1, 5), new Guid("d5016f16-6431-4e8f-b0cc-5f0f400b151a"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.ConnectionsOkay));
            Set12.AddInstruction(new Instruction(new Vector3i(2, 2, 5), new Guid("d5016f16-6431-4e8f-b0cc-5f0f400b151a"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.ConnectionsOkay));
            Set12.AddInstruction(new Instruction(new Vector3i(-2, 1, 5), new Guid("d5016f16-6431-4e8f-b0cc-5f0f400b151a"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.ConnectionsOkay));
            Set12.AddInstruction(new Instruction(new Vector3i(-2, 2, 5), new Guid("d5016f16-6431-4e8f-b0cc-5f0f400b151a"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.ConnectionsOkay));
            Instructions.Sets.Add(Set12);

            var Set13 = new InstructionSet(constructOfInterest, "Inline Turbocharger", "Inline turbochargers connect through the exhausts and attach to a carburettor to further improve material efficiency at high RPMs. The more exhaust gas flowing to the inline turbocharger, the stronger it'll be. They will properly mirror just like the regular turbochargers.");
            // (±2,2,6) touches the corner cell at (±2,2,5) and lies above the line cell at
            // (±2,1,6). As in Set7, the two sides use different Guids, and here the second vector
            // also follows the side: (1,0,0) at x=2 and (-1,0,0) at x=-2.
            Set13.AddInstruction(new Instruction(new Vector3i(2, 2, 6), new Guid("6ebe5e2b-ef9a-4849-b234-131b25579adf"), new Vector3i(0, 0, 1), new Vector3i(1, 0, 0)));
            Set13.AddInstruction(new Instruction(new Vector3i(-2, 2, 6), new Guid("4b2109f7-abfc-46b7-b752-f9423b6f2e35"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0)));
            Instructions.Sets.Add(Set13);

            var Set14 = new InstructionSet(constructOfInterest, "The Final Exhausts", "Finally let's add the last exhausts to the system. Keep in mind that the inline turbochargers don't need these exhausts but piping gas to desired locations or connecting more inline turbochargers may be desired!");
            // All four entries share one Guid and the vectors (0,1,0),(1,0,0) regardless of side.
            // (±2,3,6) stacks on the Set13 cells. (0,3,7) and (0,3,9) stack on the upper cylinders
            // at (0,2,7) and (0,2,9), on either side of the Set6 cell at (0,3,8).
            Set14.AddInstruction(new Instruction(new Vector3i(2, 3, 6), new Guid("ac5dda48-2bbf-453b-a4d5-517ae78499a1"), new Vector3i(0, 1, 0), new Vector3i(1, 0, 0)));
            Set14.AddInstruction(new Instruction(new Vector3i(-2, 3, 6), new Guid("ac5dda48-2bbf-453b-a4d5-517ae78499a1"), new Vector3i(0, 1, 0), new Vector3i(1, 0, 0)));
            Set14.AddInstruction(new Instruction(new Vector3i(0, 3, 7), new Guid("ac5dda48-2bbf-453b-a4d5-517ae78499a1"), new Vector3i(0, 1, 0), new Vector3i(1, 0, 0)));
            Set14.AddInstruction(new Instruction(new Vector3i(0, 3, 9), new Guid("ac5dda48-2bbf-453b-a4d5-517ae78499a1"), new Vector3i(0, 1, 0), new Vector3i(1, 0, 0)));

            Instructions.Sets.Add(Set14);

            // The number and order of steps come only from the Add calls above, since nothing here
            // sorts, filters or indexes the sets before the BuildInstructor is returned.
            return Instructions;

        }
    }
}
