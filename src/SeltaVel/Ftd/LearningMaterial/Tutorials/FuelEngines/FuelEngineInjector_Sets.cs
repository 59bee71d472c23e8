/*
 * Builds a fixed fuel-engine tutorial for a given construct as a BuildInstructor that holds ten
 * InstructionSets of literal block placements. Each placement gives an integer position, a block
 * GUID, two axis vectors and a RotationCheckType. The first set holds 116 placements spread over x
 * -5..5, y 0..6, z 0..13. The nine sets after it each carry a title and a description, and they
 * add a few blocks around a line at x=0, y=1, z=6..10. One local variable is reused for every set,
 * so each set has to be added to Sets before that variable is reassigned. The class keeps no
 * state, and each call creates new objects.
 */
using SeltaVel.Core.Types;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;
using SeltaVel.Ftd.Planets.Factions;
using System;
namespace SeltaVel.Ftd.LearningMaterial.Tutorials.FuelEngines
{
	/// <summary>
	/// Has no fields, so separate calls to GetSet cannot affect each other and nothing needs to be
	/// set up before calling it.
	/// </summary>
	public static class FuelEngineInjector_Sets
	{
		/// <summary>
		/// Builds every set from literal coordinates, GUIDs and vectors. The constructOfInterest
		/// argument is not read here; it is only passed to each InstructionSet constructor, so all
		/// ten sets refer to the same construct. Positions in the titled sets stay within x -2..2,
		/// y 1..2, z 6..10, and no instruction of the first set falls inside that box.
		/// </summary>
		public static BuildInstructor GetSet(MainConstruct constructOfInterest)
		{
			// Created before any set so that each finished set can be appended to its Sets. It is
			// the only object returned, so a set that is not added to it before the method ends is
			// dropped.
			BuildInstructor newInstructor = new BuildInstructor();
			// Declared without a value and reused for all ten sets. Each brace block assigns a
			// fresh InstructionSet to it, and the Add that follows the block stores that set. If
			// an assignment were moved ahead of the previous Add, the earlier set would never
			// reach the instructor.
			InstructionSet instructionSet;
			{
				// Only the first set uses the two-argument constructor with an empty string. The
				// nine sets after it use the three-argument form, which takes a title and a
				// description.
				instructionSet = new InstructionSet(constructOfInterest, "");
				// The origin entry. Its GUID recurs throughout this set. Together with later
				// entries it fills the row y=0, z=1 for every x from -4 to 4 with direction
				// (0,0,-1), while this entry at (0,0,0) uses (0,0,1).
				instructionSet.AddInstruction(new Instruction(new Vector3i(0,0,0), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			}
			// The braces above closed after a single instruction, but they only group statements.
			// instructionSet still holds the first set, so this call and every call up to the
			// first Sets.Add extend it. The listing order does not follow position: this entry at
			// (-2,0,1) and its row neighbours (-1,0,1) and (0,0,1) are separated by other entries.
			instructionSet.AddInstruction(new Instruction(new Vector3i(-2,0,1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// This GUID appears at (-3,0,6) and (3,0,6), and also at z=2 and z=11 for x=-1, 0 and
			// 1. All eight of these entries use direction (0,0,1), so mirroring them across x=0
			// leaves the vectors unchanged.
			instructionSet.AddInstruction(new Instruction(new Vector3i(-3,0,6), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// This GUID sits at (-3,0,8), (-2,0,8), (2,0,8) and (3,0,8) with direction (0,0,1),
			// and at (-2,0,5) and (2,0,5) with (0,0,-1). A different GUID fills (-2,0,6) and
			// (2,0,6) between those z values.
			instructionSet.AddInstruction(new Instruction(new Vector3i(-3,0,8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// Part of the row y=1, z=1, which uses this GUID with direction (0,0,1) from x=-3 to
			// x=3. The row's end cells at x=-4 and x=4 use another GUID further down, so editing
			// this row means finding entries all through the list.
			instructionSet.AddInstruction(new Instruction(new Vector3i(-3,1,1), new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-1,0,1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(0,0,1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(0,0,2), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// Pairs with the entries at z=10 for x=-1, 0 and 1. At z=3 the direction is (0,0,1)
			// and at z=10 it is (0,0,-1), so both ends point toward the middle of the z range:
			// (0,0,3)+(0,0,1)=(0,0,4) and (0,0,10)+(0,0,-1)=(0,0,9).
			instructionSet.AddInstruction(new Instruction(new Vector3i(0,0,3), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(0,0,11), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// With 26 entries, this is the most frequent GUID in the first set, placed along the
			// x=±4 and x=±5 edges. At z=12 and z=13 its second vector is (1,0,0) on the x=-4 side
			// and (-1,0,0) on the x=4 side, so mirrored entries have to be changed together.
			instructionSet.AddInstruction(new Instruction(new Vector3i(-4,0,13), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-2,0,8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-2,1,1), new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// This is the y=6 layer, the highest positions in any set. This GUID sits at (±3,6,5)
			// with direction (0,0,1) and at (±3,6,7) with (0,0,-1). Another GUID fills (±3,6,6),
			// using (1,0,0) on the negative side and (-1,0,0) on the positive side. A single entry
			// stands at (0,6,6).
			instructionSet.AddInstruction(new Instruction(new Vector3i(-3,6,5), new Guid("45886651-bb90-4ae9-9a8b-ad6658514f37"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// This GUID stands at (-4,1,6), (-4,4,6), (4,1,6) and (4,4,6), always with second
			// vector (0,1,0). Its third vector is (1,0,0) at x=-4 and (-1,0,0) at x=4, while most
			// entries in this set use (0,1,0) there.
			instructionSet.AddInstruction(new Instruction(new Vector3i(-4,4,6), new Guid("39553630-8281-40e4-96fb-b01c1f3537e6"), new Vector3i(0,1,0), new Vector3i(1,0,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-3,0,1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// Mirrored by the entry at (3,0,4), which has the same GUID and the same direction
			// (0,0,-1). A reflection across x=0 flips only x components, so a z-pointing vector
			// stays as it is.
			instructionSet.AddInstruction(new Instruction(new Vector3i(-3,0,4), new Guid("649f2aec-6f59-4157-ac01-0122ce2e6dad"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(0,0,10), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// Starts a column at x=-5, y=2 covering z=4 to z=9 with direction (-1,0,0); the z=9
			// entry appears much later. The mirror column at x=5 uses (1,0,0). Both columns are
			// capped by another GUID, at z=3 with (0,0,-1) and at z=10 with (0,0,1).
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,2,4), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,2,5), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,2,6), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,2,7), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,2,8), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// On both x=-5 and x=5, this GUID appears at y=0 and y=1 for z=3, 7 and 11, always
			// with direction (0,0,-1). A different GUID ends each of those lines at z=12 with
			// direction (0,0,1). These are twelve mirrored placements that all share the same
			// vectors.
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,1,11), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,0,3), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,1,12), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(0,0,12), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,2,3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// At y=2, both z ends repeat one pattern. This GUID sits at x=-1 with (-1,0,0) and at
			// x=1 with (1,0,0). Between them, at x=0, a different GUID points (0,0,-1) at z=0 and
			// (0,0,1) at z=13, so every vector in the group points away from the centre.
			instructionSet.AddInstruction(new Instruction(new Vector3i(-1,2,13), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-1,0,2), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-1,0,3), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-1,0,10), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-1,0,11), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-1,1,1), new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-1,2,0), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-4,1,13), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-3,6,7), new Guid("45886651-bb90-4ae9-9a8b-ad6658514f37"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// Fills (-2,0,6), and a matching entry fills (2,0,6). Both sit between the z=5 and z=8
			// entries on the same x described earlier.
			instructionSet.AddInstruction(new Instruction(new Vector3i(-2,0,6), new Guid("8f9dbf41-6c2d-4e7b-855d-b2432c6942a2"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,2,10), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-3,6,6), new Guid("39553630-8281-40e4-96fb-b01c1f3537e6"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-2,0,5), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,0,7), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(1,0,2), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(1,0,3), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// This GUID occurs only here. It tops a column at x=0, z=12 whose y=0 and y=1 cells
			// use the origin's GUID with direction (0,0,-1).
			instructionSet.AddInstruction(new Instruction(new Vector3i(0,2,12), new Guid("2e715d3f-349f-41e1-bd89-7f685939d5aa"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,0,12), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(1,1,1), new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(1,2,0), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(1,0,1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(0,1,1), new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(0,2,0), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,2,9), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,2,3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// One of four entries with the origin's GUID at (±4,0,6) and (±4,0,7), all with
			// direction (0,0,-1).
			instructionSet.AddInstruction(new Instruction(new Vector3i(-4,0,6), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,1,3), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,1,7), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,1,11), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,1,12), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// At z=0 the four entries at x=±4 with y=0 and y=1 use (0,-1,0) as the third vector,
			// while nearby entries use (0,1,0). Their second vector is (-1,0,0) at x=4 and (1,0,0)
			// at x=-4.
			instructionSet.AddInstruction(new Instruction(new Vector3i(4,0,0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(-1,0,0), new Vector3i(0,-1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(0,1,12), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(2,0,1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(2,0,5), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(2,0,6), new Guid("8f9dbf41-6c2d-4e7b-855d-b2432c6942a2"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(2,0,8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(2,1,1), new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(3,0,1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(3,6,7), new Guid("45886651-bb90-4ae9-9a8b-ad6658514f37"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,0,11), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(1,0,10), new Guid("a7f5d8de-4882-4111-9d01-436493e5b2d8"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(0,2,13), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// The x=3 mirror of the entry at (-3,0,4). The GUID and the direction (0,0,-1) are
			// unchanged.
			instructionSet.AddInstruction(new Instruction(new Vector3i(3,0,4), new Guid("649f2aec-6f59-4157-ac01-0122ce2e6dad"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(0,6,6), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(1,2,13), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(3,0,6), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(3,0,8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(3,1,1), new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(3,6,5), new Guid("45886651-bb90-4ae9-9a8b-ad6658514f37"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(3,6,6), new Guid("39553630-8281-40e4-96fb-b01c1f3537e6"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,2,8), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// Along x=-4 and x=4, this GUID uses direction (0,0,-1) at z=11 and (0,0,1) at z=2, so
			// the two ends of each side face each other.
			instructionSet.AddInstruction(new Instruction(new Vector3i(-4,0,11), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,2,10), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-4,0,0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(1,0,0), new Vector3i(0,-1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-4,0,1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(4,1,13), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-4,1,0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(1,0,0), new Vector3i(0,-1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-4,0,7), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// The other four entries with this GUID use vectors (0,0,1) and (0,1,0). This one at
			// (0,0,13) uses (0,1,0) and (1,0,0) instead.
			instructionSet.AddInstruction(new Instruction(new Vector3i(0,0,13), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0,1,0), new Vector3i(1,0,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// This GUID appears at (±4,1,1) and (±4,1,12). Its second vector points away from x=0:
			// (-1,0,0) at x=-4 and (1,0,0) at x=4. For example, (-4,1,12)+(-1,0,0)=(-5,1,12),
			// which is the position of another entry in this set.
			instructionSet.AddInstruction(new Instruction(new Vector3i(-4,1,12), new Guid("79015536-c137-4c87-a337-99dcf3deff81"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,0,11), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,0,12), new Guid("de36c624-8c78-4b52-8d86-431cec16a306"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,1,3), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,1,7), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-5,2,9), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-4,0,12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(1,0,11), new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-4,1,1), new Guid("79015536-c137-4c87-a337-99dcf3deff81"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-4,1,6), new Guid("39553630-8281-40e4-96fb-b01c1f3537e6"), new Vector3i(0,1,0), new Vector3i(1,0,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(4,1,0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(-1,0,0), new Vector3i(0,-1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(4,0,6), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(4,0,7), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(4,0,11), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(4,0,12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,2,4), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,2,5), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,2,6), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,2,7), new Guid("d51549fd-2e38-4271-b85a-afded45400df"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(4,0,2), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(4,1,1), new Guid("79015536-c137-4c87-a337-99dcf3deff81"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(4,1,6), new Guid("39553630-8281-40e4-96fb-b01c1f3537e6"), new Vector3i(0,1,0), new Vector3i(-1,0,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(4,1,12), new Guid("79015536-c137-4c87-a337-99dcf3deff81"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-4,0,2), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,0,7), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(4,4,6), new Guid("39553630-8281-40e4-96fb-b01c1f3537e6"), new Vector3i(0,1,0), new Vector3i(-1,0,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(5,0,3), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(4,0,13), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// The last placement of the first set. It completes the y=0, z=1 row at x=4.
			instructionSet.AddInstruction(new Instruction(new Vector3i(4,0,1), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			// Stores the first set. From here on, each brace block builds one titled set and the
			// Add right after it stores that set before the next reassignment.
			newInstructor.Sets.Add(instructionSet); 
			{
				// Has a single placement at (0,1,10). Every later step builds around this cell:
				// the following step continues the line along z at 9, 8 and 7.
				instructionSet = new InstructionSet(constructOfInterest, "The Most Important Piece.", "The fuel engine generator block starts nearly all engine builds so it's normally placed first. Without it the engine will not function!");
				// The second vector (0,0,-1) points toward the next step:
				// (0,1,10)+(0,0,-1)=(0,1,9), the first crank position.
				instructionSet.AddInstruction(new Instruction(new Vector3i(0,1,10), new Guid("4c24445d-a29b-446e-b03f-29e570e9d47d"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			}
			newInstructor.Sets.Add(instructionSet); 
			{
				// Three entries share one GUID. Each sits one step further along (0,0,-1) from
				// (0,1,10), which keeps them on the straight x=0, y=1 line that the description
				// calls for. Moving one off that line would no longer match the text shown with
				// this step.
				instructionSet = new InstructionSet(constructOfInterest, "The Crank Shaft", "The crank shaft is vital for attaching cylinders to the fuel engine and they can only be built in a straight line from the main block.");
				instructionSet.AddInstruction(new Instruction(new Vector3i(0,1,9), new Guid("01a87958-93cf-4efa-857f-10913b0573d9"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(0,1,8), new Guid("01a87958-93cf-4efa-857f-10913b0573d9"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				// Ends the line at z=7. The next cell, z=6, is filled by the Radiators step.
				instructionSet.AddInstruction(new Instruction(new Vector3i(0,1,7), new Guid("01a87958-93cf-4efa-857f-10913b0573d9"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			}
			newInstructor.Sets.Add(instructionSet); 
			{
				// Four placements at x=±1, beside the line cells z=9 and z=7. The second vector
				// stays (0,0,-1), and the third is (1,0,0) on the positive side and (-1,0,0) on
				// the negative side, mirroring across x=0. The cells beside z=8 are left for the
				// More Exhausts! step.
				instructionSet = new InstructionSet(constructOfInterest, "Cylinders", "Cylinders are your main parts for making the engine provide power output. You will attach fuel injectors, carburettors, and exhaust pipes to them. In this tutorial we will only be attaching fuel injectors and exhausts to them.");
				instructionSet.AddInstruction(new Instruction(new Vector3i(1,1,9), new Guid("515ee20d-20d8-4195-bea5-213e6f1fd929"), new Vector3i(0,0,-1), new Vector3i(1,0,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(1,1,7), new Guid("515ee20d-20d8-4195-bea5-213e6f1fd929"), new Vector3i(0,0,-1), new Vector3i(1,0,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(-1,1,9), new Guid("515ee20d-20d8-4195-bea5-213e6f1fd929"), new Vector3i(0,0,-1), new Vector3i(-1,0,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(-1,1,7), new Guid("515ee20d-20d8-4195-bea5-213e6f1fd929"), new Vector3i(0,0,-1), new Vector3i(-1,0,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			}
			newInstructor.Sets.Add(instructionSet); 
			{
				// Each entry sits one z step beyond a position from the Cylinders step and points
				// back at it. (1,1,10)+(0,0,-1)=(1,1,9) and (1,1,6)+(0,0,1)=(1,1,7). The x=-1 pair
				// repeats the same pattern.
				instructionSet = new InstructionSet(constructOfInterest, "Fuel Injectors", "Fuel injectors will add 400 power output to any cylinder they are attached to, and consume 0.8 materials per second, when running at full power. They excel at power density but are poor options for material efficiency.");
				instructionSet.AddInstruction(new Instruction(new Vector3i(1,1,10), new Guid("f94702c9-cb55-49e3-8cc4-138288fa1f13"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(1,1,6), new Guid("f94702c9-cb55-49e3-8cc4-138288fa1f13"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(-1,1,10), new Guid("f94702c9-cb55-49e3-8cc4-138288fa1f13"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(-1,1,6), new Guid("f94702c9-cb55-49e3-8cc4-138288fa1f13"), new Vector3i(0,0,1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			}
			newInstructor.Sets.Add(instructionSet); 
			{
				// Each entry sits one y above a position from the Cylinders step, for example
				// (1,2,9) over (1,1,9). The second vector (0,1,0) points away from that cell, and
				// the third is (0,0,1) on both sides rather than mirrored.
				instructionSet = new InstructionSet(constructOfInterest, "Exhausts", "Cylinders will heat up when in use and will have a lower output as they get hotter. If they overheat they won't produce power until they cool down! Exhausts are the main way to keep cylinders cooler and produce more power.");
				instructionSet.AddInstruction(new Instruction(new Vector3i(1,2,9), new Guid("ac5dda48-2bbf-453b-a4d5-517ae78499a1"), new Vector3i(0,1,0), new Vector3i(0,0,1),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(1,2,7), new Guid("ac5dda48-2bbf-453b-a4d5-517ae78499a1"), new Vector3i(0,1,0), new Vector3i(0,0,1),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(-1,2,9), new Guid("ac5dda48-2bbf-453b-a4d5-517ae78499a1"), new Vector3i(0,1,0), new Vector3i(0,0,1),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(-1,2,7), new Guid("ac5dda48-2bbf-453b-a4d5-517ae78499a1"), new Vector3i(0,1,0), new Vector3i(0,0,1),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			}
			newInstructor.Sets.Add(instructionSet); 
			{
				// The single entry at (0,1,6) extends the line one cell past the last crank
				// position at z=7. It sits between the z=6 entries from the Fuel Injectors step at
				// x=±1.
				instructionSet = new InstructionSet(constructOfInterest, "Radiators", "Radiators help to cool all cylinders on an engine at the cost of a small amount of material efficiency. Sometimes they can be the solution to an engine that just gets a little too hot to function!");
				instructionSet.AddInstruction(new Instruction(new Vector3i(0,1,6), new Guid("da59d582-9254-4091-988e-b670dcabe84a"), new Vector3i(0,0,-1), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			}
			newInstructor.Sets.Add(instructionSet); 
			{
				// Reuses the GUID from the Fuel Injectors step, one cell further out at x=±2
				// beside the cylinder positions. (2,1,9)+(-1,0,0)=(1,1,9) and
				// (-2,1,9)+(1,0,0)=(-1,1,9), so the second vector flips sign with the side to keep
				// pointing at the neighbouring cell.
				instructionSet = new InstructionSet(constructOfInterest, "Expanding the Engine", "Now that we've created the basis of the engine, let's expand on it with some more parts! To start off, let's add some additional injectors.");
				instructionSet.AddInstruction(new Instruction(new Vector3i(2,1,9), new Guid("f94702c9-cb55-49e3-8cc4-138288fa1f13"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(2,1,7), new Guid("f94702c9-cb55-49e3-8cc4-138288fa1f13"), new Vector3i(-1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(-2,1,9), new Guid("f94702c9-cb55-49e3-8cc4-138288fa1f13"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(-2,1,7), new Guid("f94702c9-cb55-49e3-8cc4-138288fa1f13"), new Vector3i(1,0,0), new Vector3i(0,1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			}
			newInstructor.Sets.Add(instructionSet); 
			{
				// The two entries fill z=8 at x=±1, the cells between the cylinder positions at
				// z=9 and z=7. They are the only instructions in any set given
				// RotationCheckType.ConnectionsOkay rather than Uncalculated. Their vectors
				// (0,0,-1) and (0,-1,0) are identical on both sides rather than mirrored.
				instructionSet = new InstructionSet(constructOfInterest, "More Exhausts!", "As more power-producing parts are added we must also add more exhausts to ensure the cylinders are receiving enough cooling to function. By using some junction pipes to connect two cylinders we can save space and cool them both!");
				instructionSet.AddInstruction(new Instruction(new Vector3i(1,1,8), new Guid("e0f9e669-4748-4cde-be95-58e47e094253"), new Vector3i(0,0,-1), new Vector3i(0,-1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.ConnectionsOkay));
				instructionSet.AddInstruction(new Instruction(new Vector3i(-1,1,8), new Guid("e0f9e669-4748-4cde-be95-58e47e094253"), new Vector3i(0,0,-1), new Vector3i(0,-1,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.ConnectionsOkay));
			}
			newInstructor.Sets.Add(instructionSet); 
			{
				// Reuses the GUID from the Radiators step at y=2, directly above the crank
				// positions z=9, 8 and 7. These entries use vectors (0,1,0) and (1,0,0), while the
				// earlier single radiator used (0,0,-1) and (0,1,0).
				instructionSet = new InstructionSet(constructOfInterest, "More Radiators!", "The cooler a cylinder runs the more power output it can provide, therefore taking measures to ensure cylinders stay cooler are hard to pass up if you need that extra bit of power.");
				instructionSet.AddInstruction(new Instruction(new Vector3i(0,2,9), new Guid("da59d582-9254-4091-988e-b670dcabe84a"), new Vector3i(0,1,0), new Vector3i(1,0,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(0,2,8), new Guid("da59d582-9254-4091-988e-b670dcabe84a"), new Vector3i(0,1,0), new Vector3i(1,0,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
				instructionSet.AddInstruction(new Instruction(new Vector3i(0,2,7), new Guid("da59d582-9254-4091-988e-b670dcabe84a"), new Vector3i(0,1,0), new Vector3i(1,0,0),SeltaVel.Ftd.LearningMaterial.BuildingInstructions.RotationCheckType.Uncalculated));
			}
			// The tenth and last Add. Without it this set would be created but would never reach
			// the instructor.
			newInstructor.Sets.Add(instructionSet); 
			// Returns the instructor with all ten sets, added in the order the Add calls ran
			// above.
			return newInstructor;
		}
	} 
}
